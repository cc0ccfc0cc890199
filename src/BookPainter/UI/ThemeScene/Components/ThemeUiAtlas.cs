namespace BookPainter.UI.ThemeScene.Components
{
    /// <summary>Sprite names of the theme scene's UI atlas.</summary>
    public static class ThemeUiAtlas
    {
        public const string RamkaSelect_White = "RamkaSelect_White";
        public const string RamkaDeselect_Brown = "RamkaDeselect_Brown";
    }
}
