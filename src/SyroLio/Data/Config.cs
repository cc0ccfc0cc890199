/*
 * Base for data objects stored as single files. The static Load methods resolve a StorageType to
 * an app folder, open the file and let a fresh TPolicy deserialize it as T. Save serializes this
 * object with a new TPolicy into memory and writes the bytes to the chosen folder. The
 * parameterless Save writes to Documents under the name given to the constructor.
 */
using System;
using System.IO;
using SyroLio.Data.Serialization;
using SyroLio.Domain;
using UnityEngine;

namespace SyroLio.Data
{
    /// <summary>
    /// A data object (with DomainObject's change tracking) stored as a file through a serialization policy:
    /// Load/IsExists/GetPath by storage, Save to a file.
    /// </summary>
    public abstract class Config<T, TPolicy> : DomainObject where T : class where TPolicy : ISerializationPolicy, new()
    {
        private readonly string _fileName;

        protected Config(string fileName)
        {
            _fileName = fileName;
        }

        #region Loading
        public static T Load(StorageType storage, string fileName)
        {
            return Load(storage, fileName, false);
        }

        public static T Load(StorageType storage, string fileName, bool createIfMissing)
        {
            // Example: Documents and "settings.json" give persistentDataPath/settings.json.
            // Path.Combine returns fileName unchanged when it is an absolute path.
            var path = Path.Combine(GetPath(storage), fileName);
            if (createIfMissing && !File.Exists(path))
            {
                // The new object is not written to disk. The nonPublic flag lets T use a
                // non-public parameterless constructor.
                return (T)Activator.CreateInstance(typeof(T), true);
            }
            // Without createIfMissing, a missing file throws from File.OpenRead.
            using (var stream = File.OpenRead(path))
            {
                return (T)new TPolicy().Deserialize(typeof(T), stream);
            }
        }

        public static T LoadFromBytes(string name, byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return (T)new TPolicy().Deserialize(typeof(T), stream);
            }
        }

        public static bool IsExists(StorageType storage, string fileName)
        {
            return File.Exists(Path.Combine(GetPath(storage), fileName));
        }

        public static string GetPath(StorageType storage)
        {
            switch (storage)
            {
                case StorageType.Documents:
                    return Application.persistentDataPath;
                case StorageType.StreamingAssets:
                    return Application.streamingAssetsPath;
                default:
                    // Any other StorageType value throws here, so Load, IsExists and Save throw
                    // too.
                    throw new ArgumentOutOfRangeException("storage", storage, null);
            }
        }
        #endregion

        #region Saving
        public void Save()
        {
            Save(StorageType.Documents, _fileName);
        }

        public void Save(StorageType storage, string fileName)
        {
            var path = Path.Combine(GetPath(storage), fileName);
            var directory = Path.GetDirectoryName(path);
            // Creating the directory lets fileName contain subfolders; CreateDirectory does
            // nothing when the folder already exists.
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (var buffer = new MemoryStream())
            {
                // Serializing into memory first means an exception from the policy leaves the
                // existing file untouched.
                new TPolicy().Serialize(this, buffer);
                File.WriteAllBytes(path, buffer.ToArray());
            }
        }
        #endregion
    }
}
