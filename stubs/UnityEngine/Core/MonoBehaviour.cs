// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): lifecycle messages, coroutines, Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;

        #region Lifecycle (driven by the stand-in)
        internal void AwakeAndEnable()
        {
            if (!_awoken)
            {
                _awoken = true;
                EngineLoop.Behaviours.Add(this);
                MagicMethods.Call(this, "Awake");
            }
            if (_enabled && !_onEnableCalled && !_destroyed && _gameObject.activeInHierarchy)
            {
                _onEnableCalled = true;
                MagicMethods.Call(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (_onEnableCalled && !_destroyed)
            {
                _onEnableCalled = false;
                MagicMethods.Call(this, "OnDisable");
            }
        }

        internal void RunStart()
        {
            _started = true;
            if (MagicMethods.Call(this, "Start") is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }
        #endregion

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = MagicMethods.Find(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutineNamed((IEnumerator)method.Invoke(this, null), methodName);
        }

        private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (_gameObject == null || !_gameObject.IsLive || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            EngineLoop.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineLoop.Coroutines)
            {
                if (c._owner == this && c._methodName == methodName)
                {
                    c._done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.Coroutines)
            {
                if (c._owner == this)
                {
                    c._done = true;
                }
            }
        }
        #endregion

        #region Invoke
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Here a repeatRate of zero or less gives a single call, as Invoke does, whereas Unity
            // throws for a repeat rate that small.
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }
        #endregion
    }
}
