// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): kept in PlayerPrefs.xml under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        private static Dictionary<string, int> _ints;
        private static string _loadedFrom;

        public static bool HasKey(string key)
        {
            return Ints.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            // Each SetInt writes the file at once; Unity keeps changes in memory until Save or the
            // application quits.
            Save();
        }

        public static void Save()
        {
            XElement root = new XElement("PlayerPrefs");
            foreach (KeyValuePair<string, int> pair in Ints)
            {
                root.Add(new XElement("int", new XAttribute("key", pair.Key), pair.Value.ToString(CultureInfo.InvariantCulture)));
            }
            new XDocument(root).Save(FilePath);
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml"); }
        }

        /// <summary>The values of the PlayerPrefs.xml in the current persistentDataPath (read again when the folder changes).</summary>
        private static Dictionary<string, int> Ints
        {
            get
            {
                string path = FilePath;
                if (_ints == null || _loadedFrom != path)
                {
                    _ints = new Dictionary<string, int>();
                    _loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (XElement e in XDocument.Load(path).Root.Elements("int"))
                        {
                            _ints[(string)e.Attribute("key")] = int.Parse(e.Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
                return _ints;
            }
        }

        internal static void ResetInternal()
        {
            _ints = null;
            _loadedFrom = null;
        }
    }
}
