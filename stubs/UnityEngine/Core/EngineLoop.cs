// Part of the stand-in for the Unity engine (engine not available here): the player loop on simulated time, and the scene registry.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> _pendingDestroys = new List<KeyValuePair<Object, double>>();

        /// <summary>Raised each frame after Update and coroutines, before LateUpdate (DOTween ticks here).</summary>
        public static event Action OnUpdate;

        /// <summary>Raised by Reset so the other stand-ins clear their static state.</summary>
        public static event Action OnReset;

        #region Frames
        public static void RunFrame()
        {
            Time.AdvanceFrame();
            Input.BeginFrameInternal();
            try
            {
                EventSystem.ProcessFrameInternal();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Behaviours.RemoveAll(b => b._destroyed);
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b._started && !b._destroyed && b.isActiveAndEnabled)
                {
                    b.RunStart();
                }
            }
            // This stub's frame has no FixedUpdate step, unlike Unity's player loop, which calls
            // FixedUpdate at the fixed timestep before Update.
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            try
            {
                OnUpdate?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            CallAll("LateUpdate");
            GUI.BeginFrameInternal();
            CallAll("OnGUI");
            RunCoroutines(true);
            RunPendingDestroys();
            Input.EndFrameInternal();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameLength - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        public static void SendApplicationFocus(bool focus)
        {
            CallAll("OnApplicationFocus", focus);
        }

        public static void SendApplicationPause(bool pause)
        {
            CallAll("OnApplicationPause", pause);
        }

        private static void CallAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b._destroyed && b.isActiveAndEnabled && (b._started || message.StartsWith("OnApplication")))
                {
                    MagicMethods.Call(b, message, args);
                }
            }
        }
        #endregion

        #region Coroutines, invokes, destroys
        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (!c._done && !c._owner._destroyed && c.IsReady(endOfFrame))
                {
                    c.Step();
                }
            }
            Coroutines.RemoveAll(c => c._done || c._owner._destroyed);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            if (MagicMethods.Find(owner.GetType(), name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            _invokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = Time._time + time, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in _invokes)
            {
                if (e.Owner == owner && (name == null || e.Name == name))
                {
                    e.Cancelled = true;
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.Cancelled || e.Owner._destroyed || Time._time < e.Due - 1e-5)
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                }
                MagicMethods.Call(e.Owner, e.Name);
            }
            _invokes.RemoveAll(e => e.Cancelled || e.Owner._destroyed);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time._time + delay));
        }

        private static void RunPendingDestroys()
        {
            foreach (KeyValuePair<Object, double> pair in _pendingDestroys.ToArray())
            {
                if (Time._time >= pair.Value - 1e-5)
                {
                    _pendingDestroys.Remove(pair);
                    Object.DestroyNow(pair.Key);
                }
            }
        }
        #endregion

        #region Scene
        /// <summary>Live scene objects in hierarchy order: roots in creation order, then depth-first children in sibling order.</summary>
        internal static List<GameObject> SceneObjects(bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Roots.ToArray())
            {
                root.CollectTree(list, activeOnly);
            }
            return list;
        }

        /// <summary>Destroys every object (also the DontDestroyOnLoad ones) and clears the engine's and the other stand-ins' state.</summary>
        public static void Reset()
        {
            for (int round = 0; round < 3 && Roots.Count > 0; round++)
            {
                foreach (GameObject root in Roots.ToArray())
                {
                    Object.DestroyNow(root);
                }
            }
            Roots.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            _invokes.Clear();
            _pendingDestroys.Clear();
            Time.ResetInternal();
            PlayerPrefs.ResetInternal();
            Resources.ResetInternal();
            Application.ResetInternal();
            OnReset?.Invoke();
        }
        #endregion
    }
}
