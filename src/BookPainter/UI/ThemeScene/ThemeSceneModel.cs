using SyroLio.Core;

namespace BookPainter.UI.ThemeScene
{
    /// <summary>Model of the theme map scene: the theme it shows.</summary>
    public sealed class ThemeSceneModel : Observable
    {
        public ThemeSceneModel(Theme theme)
        {
            Theme = theme;
        }

        public Theme Theme { get; private set; }
    }
}
