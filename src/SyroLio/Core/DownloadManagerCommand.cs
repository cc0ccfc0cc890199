/*
 * Fetches one DynamicFile held in Target. OnStart hands straight over to the subclass's Download,
 * which can run LoadURL. On success the file reads the finished request, DownloadManager reports
 * completion and the command finishes true. On error it logs a warning, reports a fault and
 * finishes false.
 */
using System.Collections;
using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Command that fetches one DynamicFile; the subclass's Download starts LoadURL with the file's address.
    /// </summary>
    public abstract class DownloadManagerCommand : StateCommand
    {
        /// <summary>
        /// Must be set before the command starts, because OnStart calls Download at once.
        /// </summary>
        internal DynamicFile Target;

        protected DynamicFile File
        {
            get { return Target; }
        }

        protected abstract void Download();

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            Download();
        }

        protected IEnumerator LoadURL(string url)
        {
            var www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Target.Load(www);
                DownloadManager.RaiseComplete(Target);
                FinishCommand(true);
            }
            else
            {
                Debug.LogWarning("[DownloadManager] " + url + ": " + www.error);
                DownloadManager.RaiseFault(Target);
                FinishCommand(false);
            }
            // Runs after FinishCommand, so the request is released on both paths.
            www.Dispose();
        }
    }
}
