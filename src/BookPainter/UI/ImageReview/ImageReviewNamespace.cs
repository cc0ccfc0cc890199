namespace BookPainter.UI.ImageReview
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.ImageReview, which the code imports but takes nothing from.
    /// </summary>
    internal static class ImageReviewNamespace
    {
    }
}
