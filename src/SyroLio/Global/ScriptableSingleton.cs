/*
 * Caches one ScriptableObject per closed generic type: the Resources asset named after T, or else
 * a new in-memory instance set up by OnCreate. The cache is cleared whenever EngineLoop.OnReset
 * fires.
 */
using UnityEngine;

/// <summary>
/// ScriptableObject singleton: the asset Resources/&lt;TypeName&gt; when it exists, else a new instance set up by OnCreate.
/// </summary>
public abstract class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T>
{
    private static T _instance;

    static ScriptableSingleton()
    {
        // The static constructor runs once per T, so each singleton type subscribes its own reset.
        EngineLoop.OnReset += () => _instance = null;
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = LoadAsset();
                if (_instance == null)
                {
                    _instance = CreateInstance<T>();
                    _instance.OnCreate();
                }
            }
            return _instance;
        }
    }

    public static bool IsAssetExists
    {
        // Loads from Resources on every call and leaves the cached instance alone.
        get { return LoadAsset() != null; }
    }

    protected virtual void OnCreate()
    {
    }

    private static T LoadAsset()
    {
        return Resources.Load<T>(typeof(T).Name);
    }
}
