/*
 * Loads textures from Unity resources by name through one lazily created instance, trying three
 * path variants in turn; a name-keyed texture map can be cleared or have entries removed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex.Repository
{
    public class TextureRepository
    {
        protected readonly Dictionary<string, Texture> _textureMap;

        protected static TextureRepository _instance;
        protected TextureRepository()
        {
            _textureMap = new Dictionary<string, Texture>();
        }
        public static TextureRepository GetInstance()
        {
            if( _instance == null )
            {
                _instance = new TextureRepository();
            }
            return _instance;
        }

        /// <summary>
        /// Tries the plain texture path, then the localized path, then the default-language path,
        /// and returns the first non-null load. If all three fail, the result is null. The as-cast
        /// also gives null when the asset is not a Texture, which moves the search on to the next
        /// path.
        /// </summary>
        public virtual Texture GetTexture( string textureName )
        {
            Texture texture = Resources.Load( ResourceManager.GetFilePath( ResourceManager.eFileType.Texture, textureName ) ) as Texture;
            if( texture != null )
            {
                return texture;
            }

            texture = Resources.Load( ResourceManager.GetLocalizedFilePath( ResourceManager.eFileType.Texture, textureName ) ) as Texture;
            if( texture != null )
            {
                return texture;
            }

            texture = Resources.Load( ResourceManager.GetDefaultLanguageFilePath( ResourceManager.eFileType.Texture, textureName ) ) as Texture;

            return texture;
        }

        public void Clear()
        {
            _textureMap.Clear();
        }

        public void Remove( string textureName )
        {
            _textureMap.Remove( textureName );
        }
    }
}
