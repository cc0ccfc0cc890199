/*
 * Three item states; Locked is zero, so unset values read Locked.
 */
namespace BookPainter
{
    public enum MainMenuItemState
    {
        Locked,
        FirtstUsed,
        Opened
    }
}
