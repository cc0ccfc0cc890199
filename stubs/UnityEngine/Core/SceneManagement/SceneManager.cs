// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine not available here): loading a scene clears the previous scene's objects.
namespace UnityEngine.SceneManagement
{
    public partial class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in EngineLoop.Roots.ToArray())
            {
                if (!root._dontDestroy)
                {
                    Object.DestroyNow(root);
                }
            }
            Time._levelLoadTime = Time._time;
        }
    }
}
