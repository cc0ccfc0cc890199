/*
 * Abstract base that ties main menu states to MainMenuController as their controller type.
 */
using SyroLio.States;

namespace BookPainter.UI.MainMenu.States
{
    public abstract class MenuState : StateWithTypeCommand<MainMenuController>
    {

    }
}
