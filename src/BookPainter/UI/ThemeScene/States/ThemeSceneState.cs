/*
 * Common base for the theme map states, typed to ThemeSceneController.
 */
using SyroLio.States;

namespace BookPainter.UI.ThemeScene.States
{
    public abstract class ThemeSceneState : StateWithTypeCommand<ThemeSceneController>
    {
    }
}
