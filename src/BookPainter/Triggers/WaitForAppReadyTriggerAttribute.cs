using SyroLio.Core;
using SyroLio.UI;

namespace BookPainter.Triggers
{
    /// <summary>
    /// Trigger to wait for application ready state
    /// </summary>
    public sealed class WaitForAppReadyTriggerAttribute : UIControllerTriggerAttribute
    {
        public WaitForAppReadyTriggerAttribute()
        {
        }
        #region Public Methods
        /// <summary>
        /// Finish trigger once the application is ready
        /// </summary>
        /// <param name="controller">Target controller</param>
        public override void OnControllerStart(UIController controller)
        {
            if (AppController.Instance.IsReady)
            {
                FinishTrigger();
            }
            else
            {
                // Subscribe only while not ready; the handler removes itself, so the trigger
                // finishes once.
                AppController.Instance.Ready += OnApplicationReady;
            }
        }
        #endregion

        #region Events Handling
        /// <summary>
        /// Handle application ready
        /// </summary>
        private void OnApplicationReady()
        {
            // A Ready event raised while IsReady is still false keeps the subscription and waits
            // for a later event.
            if (AppController.Instance.IsReady)
            {
                AppController.Instance.Ready -= OnApplicationReady;

                FinishTrigger();
            }
        }
        #endregion
    }
}
