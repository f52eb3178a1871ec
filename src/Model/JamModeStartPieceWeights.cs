/*
 * Picks a piece outside-ratio category at random, each entry's chance proportional to its weight;
 * with the three equal weights set here each category has one chance in three.
 */
using UnityEngine;
using System.Linq;

namespace ElnoDex.Model
{
    //ジャム能力値に応じたスタートピースのパーセント
    public class JamModeStartPieceWeights
    {
        public readonly JamModeStartPieceWeight[] _weights;

        public JamModeStartPieceWeights()
        {
            _weights = new[]
            {
                new JamModeStartPieceWeight(PieceManager.pieceOutsideRatio.inside, 1),
                new JamModeStartPieceWeight(PieceManager.pieceOutsideRatio.middle, 1),
                new JamModeStartPieceWeight(PieceManager.pieceOutsideRatio.outside, 1),
            };
        }

        public PieceManager.pieceOutsideRatio GetOutSideRatio()
        {
            int sum = _weights.Sum(w => w.weight);
            var rand = Random.Range(0, sum);
            // Walks down from the total: with weights 1,1,1 and rand 1, sum drops to 2 (1 >= 2
            // fails) and then to 1 (passes), so middle is chosen; Random.Range excludes its upper
            // bound, so rand stays below the total.
            return _weights.FirstOrDefault(x => rand >= (sum -= x.weight)).outsideRatio;
        }
    }
}
