/*
 * Loads background music clips from the Resources folder, through one lazily created shared
 * instance.
 */
using UnityEngine;

namespace ElnoDex.Repository
{
    public class BgmRepository
    {
        // ========================================
        // プロパティ
        // ========================================
        protected static BgmRepository _instance;

        // ========================================
        // メソッド
        // ========================================
        protected BgmRepository()
        {
        }
        public static BgmRepository GetInstance()
        {
            if (_instance == null)
            {
                _instance = new BgmRepository();
            }
            return _instance;
        }

        /// <summary>
        /// Bgmを読み込む
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public virtual AudioClip GetBgm(string fileName)
        {
            // Each call goes to Resources.Load again with the path built by ResourceManager, with
            // no caching. The result is null when no asset exists at that path or the asset is not
            // an AudioClip.
            return Resources.Load(ResourceManager.GetFilePath(ResourceManager.eFileType.BGM, fileName)) as AudioClip;
        }

    }
}
