using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// A file the DownloadManager fetches; the subclass keeps what it needs from the finished request.
    /// </summary>
    public abstract class DynamicFile
    {
        public string FileName { get; protected set; }

        public abstract void Load(WWW www);
    }
}
