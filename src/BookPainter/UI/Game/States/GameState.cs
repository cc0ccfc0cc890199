/*
 * Base for the game scene states, typed to GameSceneController so that each state works through
 * its Controller.
 */
using SyroLio.States;

namespace BookPainter.UI.Game.States
{
    public abstract class GameState : StateWithTypeCommand<GameSceneController>
    {
    }
}
