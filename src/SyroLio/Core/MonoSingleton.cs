/*
 * Lazily creates one component of type T on its own GameObject, which is kept across scene loads.
 * It then runs the subclass's Init, followed by OnStart on every DiagnosticAttribute found on the
 * concrete type. Those attributes get OnUpdate each frame through OnFrameUpdate, and OnRelease
 * once on destruction, before OnReleaseResources.
 */
using System;
using SyroLio.UI.Diagnostics;
using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Singleton component: Instance makes its GameObject on first use and keeps it across scene loads; Init runs once.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoScheduledBehaviour where T : MonoSingleton<T>
    {
        #region Fields
        private static T _instance;
        private DiagnosticAttribute[] _diagnostics = new DiagnosticAttribute[0];
        private bool _released;
        #endregion

        #region Instance
        public static T Instance
        {
            get
            {
                // Unity's null check also treats a destroyed instance as null, so the next access
                // builds a fresh GameObject.
                if (_instance == null)
                {
                    var host = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(host);
                    // The field is set before InitSingleton, so Init can read Instance without
                    // creating a second object.
                    _instance = host.AddComponent<T>();
                    _instance.InitSingleton();
                }
                return _instance;
            }
        }

        private void InitSingleton()
        {
            Init();
            // Attributes are read from the runtime type, including inherited ones. The empty-array
            // default keeps OnFrameUpdate and OnDestroy harmless before this runs.
            _diagnostics = (DiagnosticAttribute[])Attribute.GetCustomAttributes(GetType(), typeof(DiagnosticAttribute), true);
            foreach (var diagnostic in _diagnostics)
            {
                diagnostic.OnStart();
            }
        }
        #endregion

        #region Lifecycle
        protected virtual void Init()
        {
        }

        protected virtual void Start()
        {
        }

        internal override void OnFrameUpdate()
        {
            foreach (var diagnostic in _diagnostics)
            {
                diagnostic.OnUpdate();
            }
        }

        private void OnDestroy()
        {
            // The guard makes the release steps run at most once.
            if (_released)
            {
                return;
            }
            _released = true;
            UnscheduleUpdate();
            foreach (var diagnostic in _diagnostics)
            {
                diagnostic.OnRelease();
            }
            OnReleaseResources();
        }
        #endregion
    }
}
