using System.Collections.Generic;

namespace ElnoDex
{
    /// <summary>
    /// Collects the sort moves made by one sort and starts them together.
    /// </summary>
    public class SortEffectManager
    {
        private static SortEffectManager _instance;
        private readonly List<SortEffect> _effects = new List<SortEffect>();

        public static SortEffectManager GetInstance()
        {
            return _instance ?? (_instance = new SortEffectManager());
        }

        public void Register(SortEffect effect)
        {
            _effects.Add(effect);
        }

        public void StartEffect()
        {
            _effects.ForEach(e => e.Play());
            _effects.Clear();
        }
    }
}
