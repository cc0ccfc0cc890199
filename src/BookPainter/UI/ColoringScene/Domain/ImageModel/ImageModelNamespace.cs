namespace BookPainter.UI.ColoringScene.Domain.ImageModel
{
    /// <summary>
    /// Keeps the namespace BookPainter.UI.ColoringScene.Domain.ImageModel, which the code imports but takes nothing from.
    /// </summary>
    internal static class ImageModelNamespace
    {
    }
}
