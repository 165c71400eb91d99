// Stand-in for the Unity engine's scene manager (not Unity's code).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>After this frame, destroys every object not kept by DontDestroyOnLoad and builds
        /// the named scene (one of Engine.Scenes).</summary>
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}
