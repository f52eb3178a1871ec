/*
 * Maps each file type to a directory and a load type through arrays indexed by the enum's integer
 * value. Paths are built as directory/name, optionally with a language folder between the two.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElnoDex
{
    /// <summary>
    /// アプリケーションで使われるリソースの情報を管理する
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// ファイルの種類
        /// </summary>
        public enum eFileType
        {
            Scene = 0,
            Movie,
            Texture,
            Json,
            Font,
            BGM,

            /// <summary>
            /// Num is the type count (6) and has no table entry; table order must follow this enum.
            /// </summary>
            Num,
        }

        /// <summary>
        /// ファイルの種類テーブル
        /// </summary>
        private static readonly string[] _directoryPathTable =
        {
            "Scenes",
            "Movies",
            "Textures",
            "Jsons",
            "Fonts",
            "Audios/BGM",
        };

        /// <summary>
        /// ロードタイプ
        /// </summary>
        public enum eLoadType
        {
            Resources,
            StreamingAssets,
            Other,
        }

        /// <summary>
        /// ロードタイプテーブル
        /// </summary>
        static readonly eLoadType[] _loadTypeTable =
        {
            eLoadType.Other,
            eLoadType.Resources,
            eLoadType.Resources,
            eLoadType.Resources,
            eLoadType.Resources,
            eLoadType.Resources,
        };

        /// <summary>
        /// 指定したファイルタイプのディレクトリパスを取得する
        /// </summary>
        public static string GetDirectoryPath(eFileType fileType)
        {
            // Casting to int indexes the table directly, so Num or any value outside 0..5 throws
            // IndexOutOfRangeException.
            return _directoryPathTable[(int)fileType];
        }


        /// <summary>
        /// ロードタイプテーブルから指定したファイルタイプのロードタイプを取得する
        /// </summary>
        public static eLoadType GetLoadType(eFileType fileType)
        {
            // Scene maps to Other, and every other type maps to Resources.
            return _loadTypeTable[(int)fileType];
        }

        public static string GetFilePath(
            eFileType fileType,
            string fileName)
        {
            var directoryPath = GetDirectoryPath(fileType);
            return directoryPath + "/" + fileName;
        }

        public static string GetLocalizedFilePath(
            eFileType fileType,
            string fileName)
        {
            // A Japanese system language gives "jp" and any other gives the default abbreviation;
            // for Json and "a.json" on a Japanese system, the result is "Jsons/jp/a.json".
            var language = Application.systemLanguage == SystemLanguage.Japanese
                ? "jp"//日本語
                : Consts.DefaultLanguageAbbrevName;//それ以外の時は英語扱い

            var directoryPath = GetDirectoryPath(fileType) + "/" + language;
            return directoryPath + "/" + fileName;
        }

        public static string GetDefaultLanguageFilePath(
            eFileType fileType,
            string fileName)
        {
            // Same layout, but always with the default language folder, whatever the system
            // language.
            var directoryPath = GetDirectoryPath(fileType) + "/" + Consts.DefaultLanguageAbbrevName;
            return directoryPath + "/" + fileName;
        }
    }
}
