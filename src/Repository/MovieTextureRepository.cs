/*
 * Caches movie textures by name in the inherited _textureMap. GetTexture returns a cached entry or
 * calls Load. When ResourceManager says movies come from Resources, Load loads the MovieTexture,
 * sets it to loop and stores it under the requested name. AfterDownLoad stores a movie taken from
 * a WWW download under its file name.
 */
using System.IO;
using UnityEngine;

namespace ElnoDex.Repository
{
    /// <summary>
    /// 動画ファイルのリポジトリクラス。
    /// Resourcesフォルダから取得する場合と、StreamingAssetsから取る場合で処理が変わる。
    /// </summary>
    public class MovieTextureRepository : TextureRepository
    {
        // ========================================
        // プロパティ
        // ========================================
        protected static TextureRepository _instance;

        // ========================================
        // メソッド
        // ========================================
        protected MovieTextureRepository()
        {
        }
        /// <summary>
        /// The return type is the base TextureRepository, so callers reach this class only through
        /// base members such as the GetTexture override.
        /// </summary>
        public static TextureRepository GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MovieTextureRepository();
            }
            return _instance;
        }

        public override Texture GetTexture(string textureName)
        {
            if (_textureMap.ContainsKey(textureName))
            {
                return _textureMap[textureName];
            }
            // Load runs only after the cache check, so its Add does not meet a key that is already
            // stored.
            Load(textureName);
            return _textureMap[textureName];
        }

        /// <summary>
        /// Resourcesフォルダから画像を読み込む
        /// </summary>
        /// <returns></returns>
        private void Load(string textureName)
        {
            if (ResourceManager.GetLoadType(ResourceManager.eFileType.Movie) == ResourceManager.eLoadType.StreamingAssets)
            {
            }
            else if (ResourceManager.GetLoadType(ResourceManager.eFileType.Movie) == ResourceManager.eLoadType.Resources)
            {
                var filePath = ResourceManager.GetFilePath(ResourceManager.eFileType.Movie, textureName);
                var movieTexture = Resources.Load(filePath) as MovieTexture;
                movieTexture.loop = true;
                _textureMap.Add(textureName, movieTexture);
            }
        }

        private void AfterDownLoad(string fullPath, WWW obj)
        {
            MovieTexture movieTexture = obj.movie;
            // The key keeps the extension and drops the folders: "Movies/intro.ogv" becomes
            // "intro.ogv".
            var key = Path.GetFileNameWithoutExtension(fullPath) + Path.GetExtension(fullPath);
            _textureMap.Add(key, movieTexture);
        }
    }
}
