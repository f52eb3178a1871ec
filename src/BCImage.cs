/*
 * On Awake, this Image replaces its sprite with a full-texture, centre-pivoted sprite built from
 * the TextureRepository texture of the same texture name, keeping the sprite name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using ElnoDex.Repository;

namespace ElnoDex
{
    public class BCImage : Image
    {
        protected override void Awake()
        {
            base.Awake();
            LocalizeImage();
        }

        private void LocalizeImage()
        {
            sprite = CreateSprite(sprite);
        }

        private Sprite CreateSprite(Sprite origin)
        {
            // The assigned sprite and its repository texture must be non-null, since their fields
            // are read unconditionally.
            var texture =
                    TextureRepository.GetInstance().GetTexture(
                        origin.texture.name) as Texture2D;

            var sprite =
                Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));

            sprite.name = origin.name;

            return sprite;
        }

        private void Update()
        {
        }
    }
}
