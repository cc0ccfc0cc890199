using System;

namespace SyroLio.UI
{
    /// <summary>
    /// Controller component: its trigger attributes must all finish before OnStart runs;
    /// it gets OnStart(args) when it was handed args, else OnStart().
    /// </summary>
    public class UIController : MGComponent
    {
        #region Fields
        private object[] _startArgs;
        private int _pendingTriggers;
        #endregion

        // No "params" here: with it, a call OnStart() (and base.OnStart() in subclasses) would bind to this overload.
        protected virtual void OnStart(object[] args)
        {
        }

        #region Start
        internal void SetStartArgs(object[] args)
        {
            _startArgs = args;
        }

        internal object[] StartArgs
        {
            get { return _startArgs; }
        }

        internal override void StartComponent()
        {
            var triggers = Attribute.GetCustomAttributes(GetType(), typeof(UIControllerTriggerAttribute), true);
            _pendingTriggers = triggers.Length;
            if (_pendingTriggers == 0)
            {
                StartController();
                return;
            }
            foreach (UIControllerTriggerAttribute trigger in triggers)
            {
                trigger.Begin(this, OnTriggerFinished);
            }
        }

        private void OnTriggerFinished()
        {
            _pendingTriggers--;
            if (_pendingTriggers == 0 && this != null && !IsReleased)
            {
                StartController();
            }
        }

        internal virtual void StartController()
        {
            if (_startArgs != null)
            {
                OnStart(_startArgs);
            }
            else
            {
                OnStart();
            }
        }
        #endregion
    }
}
