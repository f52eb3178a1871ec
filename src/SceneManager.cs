/*
 * Maps scene types to scene names through an array indexed by the enum value, and loads each scene
 * by a path built from the scene directory and that name. The active scene type is found by
 * searching the name table. Each Load method builds the same path and differs only in being
 * synchronous or asynchronous, single or additive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = UnityEngine.SceneManagement.Scene;

namespace ElnoDex
{
    /// <summary>
    /// シーンの情報を管理する
    /// </summary>
    public static class SceneManager
    {
        //※ BuildSettings で設定されているSceneの値と合わせる
        public enum eSceneType
        {
            Title = 0,
            PictureSelect,
            PictureDescription,
            PictureAppriciation,
            PlayPuzzle,

            /// <summary>
            /// Num counts the scene types and also marks an active scene whose name is not in the
            /// table.
            /// </summary>
            Num,
        }

        /// <summary>
        /// シーンテーブル
        /// </summary>
        private static string[] _sceneNameTable =
        {
            "Title",
            "PictureSelect",
            "PictureDescription",
            "PictureAppriciation",
            "PlayPuzzle",
        };

        public static Scene GetActiveScene()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        }

        /// <summary>
        /// 現在開いているシーンを識別するためのSceneTypeを取得する
        /// </summary>
        public static eSceneType GetActiveSceneType()
        {
            var sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // Linear search by exact name; the index becomes the enum value, so table order must
            // match the enum.
            for (int i = 0; i < _sceneNameTable.Length; i++)
            {
                if (_sceneNameTable[i] == sceneName)
                {
                    return (eSceneType) i;
                }
            }

            return eSceneType.Num;
        }

        /// <summary>
        /// シーンテーブルからSceneTypeに対応したシーン名を取得する
        /// </summary>
        public static string GetSceneName(eSceneType sceneType)
        {
            // Num, or any value past the table, throws IndexOutOfRangeException.
            return _sceneNameTable[(int) sceneType];
        }

        /// <summary>
        /// シーンをロードする
        /// </summary>
        public static void LoadScene(eSceneType sceneType)
        {
            //シーン名を取得する
            var sceneName = GetSceneName(sceneType);

            //シーンを取得する絶対パスを取得
            var scenePath = ResourceManager.GetFilePath(
                ResourceManager.eFileType.Scene,
                sceneName);

            // For Title this loads "Scenes/Title", replacing the scenes already open.
            UnityEngine.SceneManagement.SceneManager.LoadScene(scenePath);
        }

        public static void LoadSceneAsync(eSceneType sceneType)
        {
            //シーン名を取得する
            var sceneName = GetSceneName(sceneType);

            //シーンを取得する絶対パスを取得
            var scenePath = ResourceManager.GetFilePath(
                ResourceManager.eFileType.Scene,
                sceneName);

            // The returned AsyncOperation is discarded, so callers cannot track progress or
            // completion.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenePath);
        }

        public static void LoadSceneAdditive(eSceneType sceneType)
        {
            //シーン名を取得する
            var sceneName = GetSceneName(sceneType);

            //シーンを取得する絶対パスを取得
            var scenePath = ResourceManager.GetFilePath(
                ResourceManager.eFileType.Scene,
                sceneName);

            // Additive mode keeps the scenes already open and adds this one.
            UnityEngine.SceneManagement.SceneManager.LoadScene(
                scenePath,
                LoadSceneMode.Additive);
        }

        public static void LoadSceneAdditiveAsync(eSceneType sceneType)
        {
            //シーン名を取得する
            var sceneName = GetSceneName(sceneType);

            //シーンを取得する絶対パスを取得
            var scenePath = ResourceManager.GetFilePath(
                ResourceManager.eFileType.Scene,
                sceneName);

            // Additive and asynchronous; the operation handle is not returned.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(
                scenePath,
                LoadSceneMode.Additive);
        }
    }
}
