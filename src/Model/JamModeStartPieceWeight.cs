/*
 * Immutable pair of a piece outside-ratio category and its integer weight, read by
 * JamModeStartPieceWeights when drawing a start piece category at random.
 */
using UnityEngine;

namespace ElnoDex.Model
{
    public class JamModeStartPieceWeight
    {
        public readonly PieceManager.pieceOutsideRatio outsideRatio;
        public readonly int weight;

        private JamModeStartPieceWeight()
        {
            //never use
        }

        public JamModeStartPieceWeight(PieceManager.pieceOutsideRatio outsideRatio, int weight)
        {
            this.outsideRatio = outsideRatio;
            this.weight = weight;
        }
    }
}
