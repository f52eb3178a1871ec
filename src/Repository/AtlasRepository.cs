using UnityEngine;

namespace ElnoDex.Repository
{
    /// <summary>
    /// Each sprite of an atlas is its own texture, Textures/atlasName/spriteName. Nothing is
    /// cached.
    /// </summary>
    public class AtlasRepository
    {
        private static AtlasRepository _instance;

        public static AtlasRepository GetInstance()
        {
            return _instance ?? (_instance = new AtlasRepository());
        }

        public Sprite GetSprite(string atlasName, string spriteName)
        {
            var texture = TextureRepository.GetInstance().GetTexture(atlasName + "/" + spriteName) as Texture2D;
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
