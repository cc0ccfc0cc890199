/*
 * Final game state. It fades out, takes a screenshot if any piece changed, records the drawing
 * time and runs SaveAndReleasePaintingSceneResources through the state machine. When that command
 * raises ModelSaved, it loads the theme scene named in the model. Each step is chained through
 * callbacks or zero-delay calls, with the load bar advanced between steps.
 */
using System;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Commands;
using BookPainter.States;
using SyroLio.Core;
using SyroLio.UI;
using BookPainter.UI.ThemeScene;
using DG.Tweening;

namespace BookPainter.UI.Game.States
{
    public sealed class GameReleaseResourcesState : GameState
    {
        private SaveAndReleasePaintingSceneResources _saveCommand;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            ScreenFaderController.Instance.SetLoadingPiecesCount(11);

            // TakeScreenShot runs as the fade-out callback.
            ScreenFaderController.Instance.FadeOut(TakeScreenShot);
        }

        private void TakeScreenShot()
        {
            foreach (GameImageController gameImageController in Controller.Model.ImageControllers)
            {
                // A single screenshot covers the whole scene and is taken once any piece has
                // changed; if none has, the chain goes on with a null command.
                if (gameImageController.Model.IsChanged)
                {
                    MonoCommand.ExecuteOn<TakeScreenshotCommand>(Controller.View.Canvas.worldCamera.gameObject, new object[] { Controller }).AsyncToken.AddResponder(new Responder<StateCommand>(OnScreenTaken));
                    return;
                }
            }

            OnScreenTaken(null);
        }

        private void OnScreenTaken(StateCommand command)
        {
            /// считаем саколько времени было раскрасона
            TimeSpan drawingTime = DateTime.Now - Controller.Model.StartDrawingTime;
            // Fractional minutes since the model was created, so 90 seconds adds 1.5.
            AppModel.Instance.ChangeMinutesInGame(drawingTime.TotalMinutes);
            MonoSingleton<AnalyticsConrtoller>.Instance.LogDrawingTime(Controller.Model.CurrentSceneName, drawingTime);

            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(SaveAndRelease, 0.0f);
            
        }

        private void SaveAndRelease()
        {
            ///создаем и записываем модельку и все ресурсы
            _saveCommand = Controller.StateMachine.Execute<SaveAndReleasePaintingSceneResources>(Controller.Model);
            // Subscribed only after Execute returns; OnModelSaved then continues the chain.
            _saveCommand.ModelSaved += OnModelSaved;

            
        }

        private void OnModelSaved()
        {
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(LoadTheme, 0);
        }

        private void LoadTheme()
        {
            // The handler is detached before leaving, so the command no longer calls back into
            // this state.
            _saveCommand.ModelSaved -= OnModelSaved;
            // All running tweens are stopped before the theme scene loads.
            DOTween.KillAll();
            SyroLio.UI.UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), Controller.Model.ThemeSceneName);

        }
    }
}
