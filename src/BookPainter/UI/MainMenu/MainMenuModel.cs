/*
 * Empty observable model; MenuInitState assigns a fresh instance to the controller.
 */
using SyroLio.Core;

namespace BookPainter.UI.MainMenu
{
    public class MainMenuModel : Observable
    {
    }
}
