using UnityEngine;
using ElnoDex.Model.Master;

namespace ElnoDex
{
    /// <summary>
    /// The chain of correct placements in jam mode and the points it gives.
    /// </summary>
    public class JamPointManager
    {
        /// <summary>
        /// The score dialog counts 0.4 s down while it counts 4 points up, so a second left is worth
        /// 10 points.
        /// </summary>
        private const int TimePointPerSecond = 10;

        private readonly ChainPointTable _table = new ChainPointTable();
        private int _currentChain;

        public void Init(int chain)
        {
            _currentChain = chain;
        }

        /// <summary>
        /// The chain grows by one up to maxChain; the points are those of the new chain.
        /// </summary>
        public ChainPoint Correct()
        {
            _currentChain = Mathf.Min(_currentChain + 1, maxChain);
            return new ChainPoint(_currentChain, _table.calculateChainPoint(_currentChain));
        }

        /// <summary>
        /// True when a chain was running and is now broken.
        /// </summary>
        public bool Incorrect()
        {
            var broken = _currentChain > 0;
            _currentChain = 0;
            return broken;
        }

        public int GetTimePoint(int remainingSeconds)
        {
            return remainingSeconds * TimePointPerSecond;
        }

        public int currentChain
        {
            get { return _currentChain; }
        }

        public int maxChain
        {
            get { return _table.maxChain; }
        }
    }

    public class ChainPoint
    {
        public readonly int chainCount;
        public readonly int point;

        public ChainPoint(int chainCount, int point)
        {
            this.chainCount = chainCount;
            this.point = point;
        }
    }
}
