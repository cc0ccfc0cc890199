// Stand-in for Unity's UnityEngine.Resources (engine not available here): loads PNGs, asset XML, view files and WAV clips from the Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public partial class Resources
    {
        private static string _rootPath;
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        /// <summary>The Resources folder (default: Resources beside the program).</summary>
        public static string RootPath
        {
            get { return _rootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                _rootPath = value;
                _cache.Clear();
            }
        }

        #region Load
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string png = FindFile(path, ".png");
            string xml = FindFile(path, ".xml");
            if (type == typeof(Sprite))
            {
                return png == null ? null : Cached(path + "|sprite", () => MakeSprite(path, png));
            }
            if (png != null && type.IsAssignableFrom(typeof(Texture2D)))
            {
                return Cached(path + "|png", () => LoadTexture(png));
            }
            if (xml != null && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                Object asset = Cached(path + "|xml", () => LoadXml(xml));
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type);
                }
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            // If there is no PNG or XML file, a concrete component type still gives an object
            // here: a new GameObject that carries that component, cached per path and type. Unity
            // returns null when nothing exists at the path.
            if (png == null && xml == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                GameObject made = (GameObject)Cached(path + "|" + type.FullName, () => MakeComponentObject(path, type));
                return made.GetComponent(type);
            }
            string wav = FindFile(path, ".wav");
            if (wav != null && type.IsAssignableFrom(typeof(AudioClip)))
            {
                return Cached(path + "|wav", () => LoadAudioClip(wav));
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cache entry that holds this object is dropped, so the next Load makes a new
            // one. The object itself is left as it is, whereas Unity frees the asset's memory.
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(_cache))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    _cache.Remove(pair.Key);
                }
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here and the cache keeps every asset, unlike Unity, which frees
            // assets that are no longer referenced.
            return new AsyncOperation();
        }

        internal static void ResetInternal()
        {
            _cache.Clear();
        }
        #endregion

        #region Making assets
        private static Object Cached(string key, Func<Object> make)
        {
            if (_cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            Object made = make();
            if (made != null)
            {
                _cache[key] = made;
            }
            return made;
        }

        private static Texture2D LoadTexture(string file)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(file));
            texture.name = Path.GetFileNameWithoutExtension(file);
            return texture;
        }

        /// <summary>A WAV file as a clip with its name and its length in seconds (data size over byte rate).</summary>
        private static AudioClip LoadAudioClip(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            int byteRate = 0;
            int dataSize = 0;
            for (int i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, i, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(bytes, i + 16);
                }
                else if (id == "data")
                {
                    dataSize = BitConverter.ToInt32(bytes, i + 4);
                }
            }
            return new AudioClip(Path.GetFileNameWithoutExtension(file), byteRate > 0 ? (float)dataSize / byteRate : 0f);
        }

        private static Sprite MakeSprite(string path, string file)
        {
            Texture2D texture = (Texture2D)Load(path, typeof(Texture2D));
            Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileNameWithoutExtension(file);
            return sprite;
        }

        /// <summary>A view file (root element GameObject) as a prefab, else a ScriptableObject of the type the root element names.</summary>
        private static Object LoadXml(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            XElement root = XDocument.Load(file).Root;
            if (root.Name.LocalName == "GameObject")
            {
                return ViewFileLoader.Load(root, name);
            }
            Type type = AssetXml.FindType(root.Name.LocalName, typeof(ScriptableObject));
            if (type == null)
            {
                Debug.LogWarning("[Resources] " + file + ": no ScriptableObject type " + root.Name.LocalName);
                return null;
            }
            ScriptableObject asset = ScriptableObject.CreateUnawakened(type);
            AssetXml.ReadInto(asset, root);
            asset.name = name;
            asset.AwakeInternal();
            return asset;
        }

        /// <summary>A component type with no file: a dormant GameObject named after the path's last part carrying it, filled.</summary>
        private static GameObject MakeComponentObject(string path, Type type)
        {
            GameObject go = new GameObject(Path.GetFileName(path), true);
            go.ConvertToRectTransform();
            go.AddComponent(type);
            FieldFiller.FillTree(go);
            return go;
        }

        /// <summary>The file for a Resources path and extension; like Unity, the path's case does not matter.</summary>
        private static string FindFile(string path, string extension)
        {
            string exact = Path.Combine(RootPath, path + extension);
            if (File.Exists(exact))
            {
                return exact;
            }
            string current = RootPath;
            string[] parts = (path + extension).Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(current))
                {
                    return null;
                }
                string match = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                foreach (string entry in entries)
                {
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = entry;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }
        #endregion
    }
}
