/*
 * Plain variant of the puzzle factory: it uses normal piece factories, takes its main texture from
 * the shared texture repository and produces a base Puzzle.
 */
namespace ElnoDex.Factory.PuzzleFactories {
    using System.Collections.Generic;
    using ElnoDex.Repository;
    using ElnoDex.Factory.PieceFactories;
    using UnityEngine;

    public class NormalPuzzleFactory : Base {
        protected override global::ElnoDex.Factory.PieceFactories.Base PieceFactory() {
            return new NormalPieceFactory();
        }

        protected override Texture ProvideMainTexture(string textureName) {
            return TextureRepository.GetInstance().GetTexture(textureName);
        }

        protected override Puzzle CreatePuzzle(Texture mainTexture, Dictionary<int, string> pieceLocationMap) {
            return new Puzzle(mainTexture, pieceLocationMap);
        }
    }
}
