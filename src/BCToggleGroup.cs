using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Keeps one toggle of its group on: the toggles register in their Awake, and the one turned
    /// on turns the others off.
    /// </summary>
    public class BCToggleGroup : MonoBehaviour
    {
        private readonly List<BCToggle> _toggles = new List<BCToggle>();

        public void Register(BCToggle toggle)
        {
            _toggles.Add(toggle);
        }

        public void NotifyPressed(BCToggle pressed)
        {
            foreach (var toggle in _toggles)
            {
                // SetNormalState also makes the others clickable again.
                if (toggle != pressed)
                {
                    toggle.SetNormalState();
                }
            }
        }
    }
}
