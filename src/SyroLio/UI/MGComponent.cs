/*
 * Gives UI components a lifecycle on top of Unity's messages. Start runs StartComponent, which
 * subclasses may override to delay or reroute OnStart. Update forwards to OnUpdate each frame.
 * OnDestroy calls ReleaseComponent, which runs OnReleaseResources at most once, guarded by
 * _isReleased.
 */
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// Base UI component: OnStart at Unity's Start, OnUpdate each frame, OnReleaseResources once when destroyed.
    /// </summary>
    public class MGComponent : MonoBehaviour
    {
        private bool _isReleased;

        #region Overridables
        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// A subclass overriding OnDestroy must call this base, or ReleaseComponent and so
        /// OnReleaseResources never run on destroy.
        /// </summary>
        protected virtual void OnDestroy()
        {
            ReleaseComponent();
        }
        #endregion

        #region Lifecycle
        private void Start()
        {
            StartComponent();
        }

        private void Update()
        {
            OnUpdate();
        }

        internal virtual void StartComponent()
        {
            OnStart();
        }

        internal virtual void ReleaseComponent()
        {
            // An early release followed by OnDestroy ends here, so resources are released once.
            if (_isReleased)
            {
                return;
            }
            // Set before the callback, so a release started again from inside OnReleaseResources
            // also stops at the check above.
            _isReleased = true;
            OnReleaseResources();
        }

        internal bool IsReleased
        {
            get { return _isReleased; }
        }
        #endregion
    }
}
