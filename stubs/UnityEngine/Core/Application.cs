// Stand-in for Unity's UnityEngine.Application (engine not available here): data folders, language, OpenURL/Quit recorded, log callbacks.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;
        private static string _streamingAssetsPath;
        private static LogCallback _registered;
        private static LogCallback _registeredThreaded;

        /// <summary>Every URL passed to OpenURL, for tests.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>True once Quit was called, for the player and tests.</summary>
        public static bool QuitRequested;

        #region Folders and device
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    // Defaults to a Documents folder under the current directory, created on first
                    // use, whereas Unity's path is set by the platform and is read-only.
                    persistentDataPath = Path.GetFullPath("Documents");
                }
                return _persistentDataPath;
            }
            set
            {
                _persistentDataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static string streamingAssetsPath
        {
            get { return _streamingAssetsPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
            set { _streamingAssetsPath = value; }
        }

        /// <summary>
        /// Settable and fixed to English by default, whereas Unity reports the device's language
        /// and can't be set.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        #endregion

        #region Recorded actions
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("[Application] Quit");
        }
        #endregion

        #region Log callbacks
        public static void RegisterLogCallback(LogCallback handler)
        {
            _registered = handler;
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            _registeredThreaded = handler;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            foreach (LogCallback callback in new[] { _registered, _registeredThreaded })
            {
                if (callback != null)
                {
                    try
                    {
                        callback(condition, stackTrace, type);
                    }
                    catch (Exception e)
                    {
                        Console.Out.WriteLine("[Exception] log callback: " + e.Message);
                    }
                }
            }
        }
        #endregion

        internal static void ResetInternal()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
            systemLanguage = SystemLanguage.English;
            _registered = null;
            _registeredThreaded = null;
        }
    }
}
