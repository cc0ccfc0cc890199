// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): data objects made by CreateInstance or loaded from asset XML.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = CreateUnawakened(type);
            instance.AwakeInternal();
            return instance;
        }

        internal static ScriptableObject CreateUnawakened(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance._name = string.Empty;
            return instance;
        }

        internal void AwakeInternal()
        {
            MagicMethods.Call(this, "Awake");
            MagicMethods.Call(this, "OnEnable");
        }
    }
}
