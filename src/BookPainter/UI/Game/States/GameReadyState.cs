/*
 * Interactive painting state. OnStart builds a PaintedPicturesChecker over the image controllers,
 * starts DetectPressCommand and PlayEffectsCommand on the paint area with that same checker, and
 * listens for the OK button. OK or Escape ends the session: it logs the painted percentage, stops
 * both commands, and 0.2 seconds later FinishState either plays a star shower or goes straight to
 * GameReleaseResourcesState.
 */
using System.Collections;
using BookPainter.Domain.Configs;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Commands;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.Managers;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BookPainter.UI.Game.States
{
    public sealed class GameReadyState : GameState
    {
        private const float FadeTime = 0.5f;

        DetectPressCommand _pressCommand;
        PlayEffectsCommand _effectsCommand;
        PaintedPicturesChecker _pictureChecker;
        /// <summary>
        /// Set on finishing so that Escape cannot start a second finish; the OK listener is removed
        /// for the same reason.
        /// </summary>
        bool _isFinishing;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _pictureChecker = new PaintedPicturesChecker(Controller.Model.ImageControllers);
            _pressCommand = MonoCommand.ExecuteOn<DetectPressCommand>(Controller.View.PaintArea.gameObject, new object[]{ Controller, _pictureChecker});
            _effectsCommand = MonoCommand.ExecuteOn<PlayEffectsCommand>(Controller.View.PaintArea.gameObject, new object[] { _pictureChecker, Controller.View });

            Controller.View.OkButton.onClick.AddListener(OnOkButtonClick);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (Input.GetKeyDown(KeyCode.Escape) && !_isFinishing)
            {
				ProfilerUtils.Log("On Escape", 0);
                OnOkButtonClick();	
            }
        }

        private void OnOkButtonClick()
        {
            _isFinishing = true;
            // The checker value is scaled by 100, so 0.5 is logged as the scene name followed by
            // "50%".
            MonoSingleton<AnalyticsConrtoller>.Instance.LogEvent("ImagePaintedPercentage", Controller.Model.CurrentSceneName+" "+(_pictureChecker.ImageProcessValue*100).ToString()+"%");
            Controller.View.OkButton.onClick.RemoveListener(OnOkButtonClick);
            _pressCommand.Terminate(true);
            _effectsCommand.Terminate(true);

            // Invoke calls the method by its name string, so renaming FinishState would quietly
            // stop the state from ending.
            Invoke("FinishState",0.2f);
        }

        private void FinishState()
        {
            // если временная анимация
            if (Controller.Model.IsUsedForAnimations)
            {
                // The first piece used for animation that has a non-white pixel starts the star
                // coroutine and returns; the release state then follows after its 3-second wait.
                foreach (var gameImageController in Controller.Model.ImageControllers)
                {
                    if (gameImageController.Model.IsUsedForAnimation && gameImageController.HaveNotWhitePixel)
                    {
						StartCoroutine(PlayRainOfStars());
                        return;
                    }
                }
                Controller.StateMachine.ApplyState<GameReleaseResourcesState>();
            }
            else
            {
                Controller.StateMachine.ApplyState<GameReleaseResourcesState>();
            }
        }
		private IEnumerator PlayRainOfStars ()
		{
			// The instance has no parent, so setting localPosition places it at the marker's world
			// position.
			var effect = Instantiate (Controller.View.RainOfStars);
			Vector3 pos = Controller.View.RainOfStarsPositionMarker.position;
			effect.transform.localPosition = pos;

			// Destroyed after 3 seconds, the same time the coroutine waits before switching state.
			Destroy(effect, 3);

            MonoSingleton<FMODWrapper>.Instance.PlaySound("event:/SFX/sfx_map_fantasy", false);

            yield return new WaitForSeconds(3f);
            Controller.StateMachine.ApplyState<GameReleaseResourcesState>();


        }
    }
}
