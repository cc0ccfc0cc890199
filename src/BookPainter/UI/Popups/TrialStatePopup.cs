/*
 * Popup whose per-frame update does nothing and which returns false from
 * ShouldAddPopupToBackManager.
 */
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public  sealed class TrialStatePopup : PopUpWindowController
    {
        protected override void OnUpdate() { }
        protected override bool ShouldAddPopupToBackManager() { return false; }
    }
}
