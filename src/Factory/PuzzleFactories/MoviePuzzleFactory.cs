/*
 * Movie variant of the puzzle factory: it uses movie piece factories, takes its main texture from
 * the movie texture repository and produces a MoviePuzzle.
 */
namespace ElnoDex.Factory.PuzzleFactories {
    using System.Collections.Generic;
    using ElnoDex.Repository;
    using ElnoDex.Factory.PieceFactories;
    using UnityEngine;


    public class MoviePuzzleFactory : Base {
        protected override global::ElnoDex.Factory.PieceFactories.Base PieceFactory() {
            return new MoviePieceFactory();
        }

        /// <summary>
        /// The name comes from the picture spec, so it must exist in the movie texture repository
        /// rather than the plain one.
        /// </summary>
        protected override Texture ProvideMainTexture(string textureName) {
            return MovieTextureRepository.GetInstance().GetTexture(textureName);
        }

        protected override Puzzle CreatePuzzle(Texture mainTexture, Dictionary<int, string> pieceLocationMap) {
            return new MoviePuzzle(mainTexture, pieceLocationMap);
        }
    }
}
