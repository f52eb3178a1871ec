/*
 * Builds a puzzle in a fixed order: it loads the main texture, turns each mask piece into its own
 * piece group, restores any saved condition onto those groups, maps piece ids to location names,
 * and passes the texture and map to the concrete puzzle constructor. Subclasses supply only three
 * things through the abstract hooks: the piece factory, the texture source and the puzzle type.
 * This class owns the sequence. One ApplyConditionService instance is kept for the life of each
 * factory.
 */
namespace ElnoDex.Factory.PuzzleFactories {
    using ElnoDex.Model;
    using ElnoDex.Model.SaveData;
    using PieceFactories;
    using System.Linq;
    using System.Collections.Generic;
    using ElnoDex.Factory.PuzzleFactory;
    using UnityEngine;

    public abstract class Base {
        private readonly ApplyConditionService _service = new ApplyConditionService();

        protected Base() { }

        /// <summary>
        /// Groups must exist before RestoreCondition runs, because that step fixes, connects or
        /// registers them. The location map depends only on the mask spec, so it could be built at
        /// any point.
        /// </summary>
        public Puzzle Create(PictureSpec pictureSpec, PuzzleSpec puzzleSpec, PuzzleArea puzzleArea, global::Libs.Option<PuzzleCondition> condition) {
            var mainTexture = ProvideMainTexture(pictureSpec.name);
            var groups = CreatePieceGroups(puzzleSpec, mainTexture, puzzleArea);
            RestoreCondition(groups, condition);
            var locationMap = CreatePieceLocationMap(puzzleSpec.maskSpec);
            return CreatePuzzle(mainTexture, locationMap);
        }

        private List<PieceGroup> CreatePieceGroups(PuzzleSpec puzzleSpec, Texture texture, PuzzleArea puzzleArea) {
            var maskSpec = puzzleSpec.maskSpec;
            // All pieces share one image factory. It is built from the main texture, the mask's
            // piece-id map texture and the play area.
            var imageFactory = new PieceImageFactory(
                texture,
                Repository.TextureRepository.GetInstance().GetTexture(maskSpec.PieceIdMapName),
                puzzleArea
            );

            var factory = PieceFactory();
            // Each piece gets its own group first, and is_jam is passed on to decide its starting
            // placement. Any merging of groups happens later, in RestoreCondition.
            return maskSpec.pieces.Select(p => factory.Create(p, imageFactory))
                            .Select(p => CreateGroup(p, puzzleSpec.is_jam))
                            .ToList();
        }

        private PieceGroup CreateGroup(Piece piece, bool isJam) {
            var groupObj = new GameObject("PieceGroup");
            var group = groupObj.AddComponent<PieceGroup>();

            group.Init(piece);
            group.SetUpPosition(isJam);
            return group;
        }

        /// <summary>
        /// With no saved condition, every new group is registered as it is. With a saved condition,
        /// registration is left to the service, which registers only the connected free groups it
        /// builds.
        /// </summary>
        private void RestoreCondition(List<PieceGroup> groups, global::Libs.Option<PuzzleCondition> condition) {
            if (condition.isEmpty) {
                PieceManager.GetInstance().Register(groups);
                return;
            }

            _service.Apply(groups, condition.get);
        }

        private Dictionary<int, string> CreatePieceLocationMap(Model.Mask.MaskSpec spec) {
            // ToDictionary throws if two pieces share an id, so piece ids in a mask spec must be
            // unique.
            return spec.pieces.Select(p => {
                        var pieceLocation = Repository.PieceLocationRepository
                                                        .GetInstance()
                                                        .Find(spec, p)
                                                        .name;
                        return new KeyValuePair<int, string>(p.id, pieceLocation);
                    })
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        protected abstract PieceFactories.Base PieceFactory();
        protected abstract Texture ProvideMainTexture(string textureName);
        protected abstract Puzzle CreatePuzzle(Texture mainTexture, Dictionary<int, string> pieceLocationMap);
    }

}
