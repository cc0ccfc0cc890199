/*
 * Fetches DynamicFile objects by mapping each file's runtime type to a registered command
 * component type. RegisterType fills that map. Download creates a GameObject that survives scene
 * loads, adds the mapped command to it, hands it the file and starts it with the file as its only
 * argument. The static Complete and Fault events are shared by every caller and are raised only
 * through the internal Raise methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Downloads DynamicFiles with the command registered for their type; Complete or Fault fires for each file.
    /// </summary>
    public sealed class DownloadManager
    {
        #region Fields
        private static DownloadManager _instance;
        private readonly Dictionary<Type, Type> _commandTypes = new Dictionary<Type, Type>();
        #endregion

        public static event Action<DynamicFile> Complete;
        public static event Action<DynamicFile> Fault;

        #region Public Interface
        public static DownloadManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DownloadManager();
                }
                return _instance;
            }
        }

        public void RegisterType<TFile, TCommand>() where TFile : DynamicFile where TCommand : DownloadManagerCommand
        {
            // Registering the same file type again replaces its command type.
            _commandTypes[typeof(TFile)] = typeof(TCommand);
        }

        public void Download(DynamicFile file)
        {
            var host = new GameObject("Download " + file.FileName);
            UnityEngine.Object.DontDestroyOnLoad(host);
            // The lookup uses the file's exact runtime type, so an unregistered type throws
            // KeyNotFoundException; that includes a subclass of a registered type.
            var command = (DownloadManagerCommand)host.AddComponent(_commandTypes[file.GetType()]);
            // With OwnsGameObject set, the command's Release destroys the whole host object, not
            // just the component.
            command.OwnsGameObject = true;
            command.Target = file;
            command.StartCommand(new object[] { file });
        }
        #endregion

        #region Notifications
        internal static void RaiseComplete(DynamicFile file)
        {
            if (Complete != null)
            {
                Complete(file);
            }
        }

        internal static void RaiseFault(DynamicFile file)
        {
            if (Fault != null)
            {
                Fault(file);
            }
        }
        #endregion
    }
}
