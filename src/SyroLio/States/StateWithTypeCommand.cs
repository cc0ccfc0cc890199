/*
 * StateCommand that looks up a TController component on its own GameObject before OnStart. It
 * gives subclasses a release hook that runs only when that lookup found a controller.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.States
{
    /// <summary>
    /// State that works for a scene controller on the same GameObject.
    /// </summary>
    public abstract class StateWithTypeCommand<TController> : StateCommand where TController : Component
    {
        private TController _controller;

        protected TController Controller
        {
            get
            {
                // The object cast makes this a plain reference test that ignores Unity's
                // destroyed-object equality.
                if ((object)_controller == null)
                {
                    _controller = GetComponent<TController>();
                }
                return _controller;
            }
        }

        protected virtual void OnReleaseResourcesWithModel()
        {
        }

        internal override void BeforeStart()
        {
            _controller = GetComponent<TController>();
        }

        internal override void OnRelease()
        {
            if ((object)_controller != null)
            {
                // Runs before base.OnRelease, so the controller hook comes before
                // OnReleaseResources.
                OnReleaseResourcesWithModel();
            }
            base.OnRelease();
        }
    }
}
