/*
 * Supplies fonts in two ways: the built-in Arial font, and project fonts loaded from Resources and
 * cached by name in _fontMap until Remove or Clear drops them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex.Repository
{
    // システムフォント名で判別するのは難しそうなので暫定的にArialフォントを指定する
    public sealed class FontRepository
    {
        // ========================================
        // プロパティ
        // ========================================
        static FontRepository _instance;

        private readonly Dictionary<string, Font> _fontMap;

        // ========================================
        // メソッド
        // ========================================
        private FontRepository()
        {
            _fontMap = new Dictionary<string, Font>();
        }

        public static FontRepository GetInstance()
        {
            if(_instance == null)
            {
                _instance = new FontRepository();
            }
            return _instance;
        }

        public Font GetSystemFont()
        {
            // The built-in font is fetched anew on each call rather than cached, so the filter
            // mode change below runs every time.
            var font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            // デフォルトテクスチャだとテクスチャが画面に映らないので、nearestに書き換える
            font.material.mainTexture.filterMode = FilterMode.Point;
            return font;
        }

        public Font GetFont(string fontName)
        {
            if(_fontMap.ContainsKey(fontName))
            {
                return _fontMap[fontName];
            }
            else
            {
                // If the load fails, font is null and that null is cached too. Later calls then
                // return null without trying again until the entry is removed.
                var filePath = ResourceManager.GetFilePath(ResourceManager.eFileType.Font, fontName);
                var font = Resources.Load(filePath) as Font;
                _fontMap.Add(fontName, font);
                return font;
            }
        }

        public void Clear()
        {
            _fontMap.Clear();
        }

        /// <summary>
        /// Removing a name that is not cached does nothing, and the next GetFont call for a removed
        /// name loads the font again.
        /// </summary>
        public void Remove(string fontName)
        {
            _fontMap.Remove(fontName);
        }
    }
}
