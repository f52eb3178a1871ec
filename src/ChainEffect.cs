using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    /// <summary>
    /// Shows the new chain count in digits at a world position; it rises and fades out over
    /// 0.5 s, then destroys itself.
    /// </summary>
    public class ChainEffect : MonoBehaviour
    {
        private const float lifeSecond = 0.5f;
        private const float riseSpeed = 100.0f;
        private float _frame;

        public static ChainEffect Create(Vector3 position, int chain, Transform parent)
        {
            var effect = Setup<ChainEffect>("ChainEffect", position, parent);
            ChainDisplay.CreateDigits(effect.transform, chain.ToString());
            return effect;
        }

        /// <summary>
        /// Drawn above the canvas's other children.
        /// </summary>
        protected static T Setup<T>(string name, Vector3 position, Transform parent) where T : ChainEffect
        {
            var effect = new GameObject(name).AddComponent<T>();
            effect.transform.SetParent(parent);
            effect.transform.SetSiblingIndex(9999);
            effect.transform.localScale = Vector3.one;
            effect.transform.position = position;
            return effect;
        }

        protected void Update()
        {
            _frame += Time.deltaTime;
            transform.localPosition += new Vector3(0, riseSpeed * Time.deltaTime, 0);
            // Every image of the effect goes from opaque to clear over its life.
            foreach (var image in gameObject.GetComponentsInChildren<Image>())
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1 - _frame / lifeSecond);
            }
            if (_frame >= lifeSecond)
            {
                Destroy(gameObject);
            }
        }
    }
}
