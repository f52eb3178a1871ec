/*
 * Maps a chain count to points: the base 10 plus the table entry for that count, so chain 1 gives
 * 10 and chain 3 gives 30.
 */
using UnityEngine;

namespace ElnoDex.Model.Master
{
    public class ChainPointTable
    {
        private const int basePoint = 10;
        private int[] _pointTable;

        public ChainPointTable()
        {
            _pointTable = new [] { 0, basePoint, 20, 30, 50, 60, 70, 80, 90, 120 };
        }

        public int calculateChainPoint(int chainNum)
        {
            // chainNum must run from 1 to maxChain (10); chain 10 gives 10 + 120 = 130.
            return basePoint + _pointTable[chainNum - 1];
        }

        public int maxChain
        {
            get { return _pointTable.Length; }
        }
    }
}
