// Stand-in for the Localizatron asset's Singleton<T> (not available here): one shared instance, made anew after EngineLoop.Reset.
using UnityEngine;

public partial class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    static Singleton()
    {
        EngineLoop.OnReset += () => _instance = null;
    }

    public static T Instance
    {
        get { return _instance ?? (_instance = new T()); }
    }
}
