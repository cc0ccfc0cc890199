/*
 * Sound channels: two for UI, one for gameplay, one background.
 */
namespace BookPainter.UI
{
    public enum SoundChannel
    {
        UI,
        UIPrimary,
        Game,
        Background
    }
}
