namespace BookPainter
{
    /// <summary>How a theme group paints: a palette of solid colours (also called Color) or pattern textures.</summary>
    public enum BrushStyle
    {
        SolidColor,
        Pattern,
        Color = SolidColor
    }
}
