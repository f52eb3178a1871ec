/*
 * Loads one list of piece locations at construction and matches pieces against it by normalized
 * position.
 */
using System.Linq;
using ElnoDex.Model.Master;
using UnityEngine;
using ElnoDex.Model.Mask;

namespace ElnoDex.Repository
{
    public class PieceLocationRepository : JsonRepository<PieceLocations>
    {
        private static PieceLocationRepository _instance;
        private PieceLocations _pieceLocations;

        public PieceLocationRepository()
        {
            // Every id maps to the single file "PieceLocation", and an empty PieceLocations is
            // used if nothing loads.
            _pieceLocations = Find(0).getOrElse(Default());
        }

        public static PieceLocationRepository GetInstance()
        {
            return _instance ?? (_instance = new PieceLocationRepository());
        }

        private PieceLocations Default()
        {
            return new PieceLocations();
        }

        protected override string JsonFileName(int id)
        {
            return "PieceLocation";
        }

        public PieceLocation Find(MaskSpec maskSpec, Model.Mask.Piece piece)
        {
            // The float cast stops integer division from truncating. For example, g (256, 128) on
            // a 512×512 texture gives (0.5, 0.25). The first location whose Includes accepts this
            // point is returned, or the default when none does.
            var normalized = new Vector2((float) piece.g.x/maskSpec.texture.w, (float) piece.g.y/maskSpec.texture.h);
            return _pieceLocations.pieceLocations.FirstOrDefault(p => p.Includes(normalized));
        }

        /// <summary>
        /// Example: total 10 and separateNum 3 give no = 3. Then pos 5 returns 2 on the second
        /// pass, pos 8 returns 3, and pos 1 returns 0.
        /// </summary>
        private int CalcNumber(int total, int separateNum, int pos)
        {
            var no = total/separateNum;
            for (var i = 0; i < separateNum; i++)
            {
                total -= no;
                if (total < pos)
                {
                    return separateNum - i;
                }
            }
            return 0;
        }

    }
}
