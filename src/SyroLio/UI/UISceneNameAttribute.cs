using System;

namespace SyroLio.UI
{
    /// <summary>
    /// Names the scene a UISceneController belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UISceneNameAttribute : Attribute
    {
        public UISceneNameAttribute(string sceneName)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; private set; }
    }
}
