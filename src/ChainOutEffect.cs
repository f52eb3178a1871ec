using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    /// <summary>
    /// Shows the "effect_chain_out" image where a chain broke; it rises and fades like
    /// ChainEffect, then destroys itself.
    /// </summary>
    public class ChainOutEffect : ChainEffect
    {
        public static ChainOutEffect Create(Vector3 position, Transform parent)
        {
            var effect = Setup<ChainOutEffect>("ChainOutEffect", position, parent);
            var image = effect.gameObject.AddComponent<Image>();
            image.raycastTarget = false;
            var texture = TextureRepository.GetInstance().GetTexture("effect_chain_out");
            image.material = new Material(Shader.Find("Sprites/Default"));
            image.material.mainTexture = texture;
            image.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            return effect;
        }
    }
}
