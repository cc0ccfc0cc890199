// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine not available here): loading a scene clears the previous scene's objects.
namespace UnityEngine.SceneManagement
{
    public partial class SceneManager
    {
        private static string _activeScene = string.Empty;

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in EngineLoop.Roots.ToArray())
            {
                if (!root._dontDestroy)
                {
                    Object.DestroyNow(root);
                }
            }
            _activeScene = sceneName;
            Time._levelLoadTime = Time._time;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(_activeScene);
        }

        internal static void ResetInternal()
        {
            _activeScene = string.Empty;
        }
    }
}
