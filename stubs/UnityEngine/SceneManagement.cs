// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// For the host: destroys the scene's objects but those kept by DontDestroyOnLoad, then
        /// raises sceneLoaded. The new scene's objects are the host's to build.
        /// </summary>
        public static void LoadScene(string sceneName) {
            foreach (GameObject go in GameObject.s_all.ToArray()) {
                if (go.transform.parent == null && !go.isPrefab && !go.keepOnLoad) {
                    go.DestroyNow();
                }
            }
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}
