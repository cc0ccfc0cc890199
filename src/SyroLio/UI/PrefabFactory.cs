/*
 * Builds a component's view from Resources by the type's name. It tries Prefabs/ and then Popups/,
 * and instantiates the first GameObject found. It returns that instance's T component, and adds
 * one when the prefab has none.
 */
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// Makes an unparented instance of a component's view (Resources/Prefabs/&lt;Type&gt;, or Popups/), named after the type.
    /// </summary>
    public static class PrefabFactory
    {
        private static readonly string[] PrefabFolders = { "Prefabs/", "Popups/" };

        public static T CreateInstance<T>() where T : Component
        {
            return Create<T>(PrefabFolders);
        }

        internal static T Create<T>(string[] folders) where T : Component
        {
            var name = typeof(T).Name;
            GameObject view = null;
            foreach (var folder in folders)
            {
                view = Resources.Load<GameObject>(folder + name);
                if (view != null)
                {
                    break;
                }
            }
            // When no folder holds a GameObject of that name, the first folder is tried again as
            // an asset of type T and its GameObject is used.
            if (view == null)
            {
                view = ((Component)Resources.Load(folders[0] + name, typeof(T))).gameObject;
            }
            var instance = Object.Instantiate(view);
            // Unity names a clone "<name>(Clone)"; renaming keeps the plain type name.
            instance.name = name;
            var component = instance.GetComponent(typeof(T));
            if (component == null)
            {
                component = instance.AddComponent(typeof(T));
            }
            return (T)component;
        }
    }
}
