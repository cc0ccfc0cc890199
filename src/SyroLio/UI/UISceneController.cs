using SyroLio.Core;

namespace SyroLio.UI
{
    /// <summary>
    /// Controller of a scene loaded by UIManager; its states are released with it while it is still alive.
    /// </summary>
    public class UISceneController : UIController
    {
        internal override void ReleaseComponent()
        {
            if (!IsReleased)
            {
                foreach (var command in GetComponents<StateCommand>())
                {
                    command.Release();
                }
            }
            base.ReleaseComponent();
        }
    }
}
