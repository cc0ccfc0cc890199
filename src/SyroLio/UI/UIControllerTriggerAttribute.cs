using System;

namespace SyroLio.UI
{
    /// <summary>
    /// Condition a controller waits for before its OnStart: OnControllerStart begins it, FinishTrigger ends it (possibly at once).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class UIControllerTriggerAttribute : Attribute
    {
        private Action _finished;

        public abstract void OnControllerStart(UIController controller);

        protected void FinishTrigger()
        {
            var finished = _finished;
            _finished = null;
            if (finished != null)
            {
                finished();
            }
        }

        internal void Begin(UIController controller, Action finished)
        {
            _finished = finished;
            OnControllerStart(controller);
        }
    }
}
