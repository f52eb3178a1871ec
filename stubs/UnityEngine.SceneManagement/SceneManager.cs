// Stand-in for Unity's scene manager: one running scene, named by the host; a load is only
// recorded in loadRequests, since no scene is written.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static string activeSceneName = "Main";
        public static readonly List<string> loadRequests = new List<string>();

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeSceneName };
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            loadRequests.Add(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            loadRequests.Add(sceneName);
            return new AsyncOperation();
        }
    }
}
