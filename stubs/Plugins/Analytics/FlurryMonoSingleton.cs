// Stand-in for the Flurry Unity plug-in's MonoSingleton<T> (Analytics.FlurryMonoSingleton<T>, not available here): one kept object.
using UnityEngine;

namespace Analytics
{
    public abstract partial class FlurryMonoSingleton<T> : MonoBehaviour where T : FlurryMonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
