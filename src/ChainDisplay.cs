using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Shows the current jam chain in NumberDisplay digits, centred on its position.
    /// </summary>
    public class ChainDisplay : MonoBehaviour
    {
        private List<NumberDisplay> _digits = new List<NumberDisplay>();

        public static ChainDisplay Create(Transform parent, Vector3 localPos)
        {
            var go = new GameObject("ChainDisplay");
            var t = go.AddComponent<ChainDisplay>();
            t.SetupTransform(parent, localPos);
            return t;
        }

        void SetupTransform(Transform parent, Vector3 localPos)
        {
            this.gameObject.transform.SetParent(parent);
            this.gameObject.transform.localScale = Vector3.one;
            this.gameObject.transform.localPosition = localPos;
        }

        public void UpdateDisplay(int chain)
        {
            // Made again on each change, since the number of digits can change.
            _digits.ForEach(d => d.Dispose());
            _digits = CreateDigits(transform, chain.ToString());
        }

        /// <summary>
        /// Puts one NumberDisplay per digit of text under parent, side by side and centred on it,
        /// each as wide as its sprite. A space leaves a gap as wide as the digit before it. Also
        /// used by ChainEffect and the clocks.
        /// </summary>
        public static List<NumberDisplay> CreateDigits(Transform parent, string text)
        {
            var digits = new List<NumberDisplay>();
            var x = 0.0f;
            foreach (var c in text)
            {
                if (c == ' ')
                {
                    x += digits[digits.Count - 1].rectTransform.sizeDelta.x;
                    continue;
                }
                var digit = NumberDisplay.Create("Number");
                digit.transform.SetParent(parent);
                digit.transform.localScale = Vector3.one;
                digit.UpdateDisplay(c - '0');
                var width = digit.rectTransform.sizeDelta.x;
                digit.transform.localPosition = new Vector3(x + width / 2, 0, 0);
                x += width;
                digits.Add(digit);
            }
            digits.ForEach(d => d.transform.localPosition -= new Vector3(x / 2, 0, 0));
            return digits;
        }
    }
}
