// Namespaces the game's files import but that hold none of the types they use: each needs one type for the `using` to compile.

namespace BookPainter.UI.MenuScene.Components
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.MenuScene.Domain
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.MenuScene.Behaviours
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.Managers
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.FaaCore.Data
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Managers.Brush
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.ColoringScene.Domain.ImageModel
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.Sequences.ToolAnimations
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.Sequences.LevelStatesAnimations
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.CommonUI.Domain
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Scripts.BookPainter.UI.Popups
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.SplashScreen.States
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.SaleMenu
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.Commands
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Models
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.MainMenu.Services
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.ImageReview
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.GameMenu
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.Legacy
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Interfaces
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.Popups
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.LevelEditing.Components
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.Domain.Notification
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.UI.Game.Components.UI
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BookPainter.Domain.Constants
{
    internal static class NamespacePlaceholder
    {
    }
}
