namespace BookPainter.UI.Game.Domain.Notification
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.Game.Domain.Notification, which the code imports but takes nothing from.
    /// </summary>
    internal static class NotificationNamespace
    {
    }
}
