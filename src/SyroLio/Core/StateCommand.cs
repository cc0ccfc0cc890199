/*
 * Base for commands and states that run as components. StartCommand marks the command running and
 * calls BeforeStart, then OnStart; while it runs, each frame's OnFrameUpdate forwards to OnUpdate.
 * FinishCommand or Terminate ends it once: it completes the AsyncToken (on Terminate only when
 * asked) and calls Done. Release then runs OnRelease and destroys the component or its GameObject.
 */
using System;

namespace SyroLio.Core
{
    /// <summary>
    /// A command or state living as a component: started with its args, updated each frame while running,
    /// finished or terminated once, then released and destroyed.
    /// </summary>
    public abstract class StateCommand : MonoScheduledBehaviour
    {
        #region Fields
        private readonly AsyncToken<StateCommand> _asyncToken = new AsyncToken<StateCommand>();
        private bool _isRunning;
        private bool _isReleased;
        /// <summary>
        /// Set by owners such as StateMachine and TaskManager; the flag is true from FinishCommand
        /// and false from Terminate.
        /// </summary>
        internal Action<StateCommand, bool> Done;
        /// <summary>
        /// When true, Release destroys the whole GameObject; otherwise it destroys only this
        /// component.
        /// </summary>
        internal bool OwnsGameObject;
        #endregion

        #region Properties
        public AsyncToken<StateCommand> AsyncToken
        {
            get { return _asyncToken; }
        }

        protected bool IsRunning
        {
            get { return _isRunning; }
        }
        #endregion

        #region Overridables
        protected virtual void OnStart(params object[] args)
        {
        }

        protected virtual void OnUpdate()
        {
        }

        internal virtual void BeforeStart()
        {
        }

        internal virtual void OnRelease()
        {
            OnReleaseResources();
        }
        #endregion

        #region Control
        internal void StartCommand(object[] args)
        {
            // Running is set before the hooks, so OnStart may call FinishCommand synchronously.
            // Null args become an empty array.
            _isRunning = true;
            BeforeStart();
            OnStart(args ?? new object[0]);
        }

        protected void FinishCommand(bool success = true)
        {
            if (!_isRunning)
            {
                return;
            }
            // Clearing the flag first makes a second FinishCommand or Terminate return early,
            // including one made from a Done handler.
            _isRunning = false;
            _asyncToken.Complete(this);
            if (Done != null)
            {
                Done(this, true);
            }
            Release();
        }

        public void Terminate(bool notify = false)
        {
            if (!_isRunning)
            {
                return;
            }
            _isRunning = false;
            if (notify)
            {
                _asyncToken.Complete(this);
            }
            if (Done != null)
            {
                Done(this, false);
            }
            Release();
        }

        internal void Release()
        {
            _isRunning = false;
            if (_isReleased)
            {
                return;
            }
            // Release is also reached from OnDestroy, so this flag limits OnRelease and Destroy to
            // a single run.
            _isReleased = true;
            UnscheduleUpdate();
            OnRelease();
            // Unity's overloaded check skips Destroy when the object is already reported
            // destroyed.
            if (this != null)
            {
                Destroy(OwnsGameObject ? (UnityEngine.Object)gameObject : this);
            }
        }
        #endregion

        #region Unity
        internal override void OnFrameUpdate()
        {
            if (_isRunning)
            {
                OnUpdate();
            }
        }

        private void OnDestroy()
        {
            // Destroying the object from outside still runs OnRelease, but neither Done nor the
            // AsyncToken is signalled.
            Release();
        }
        #endregion
    }
}
