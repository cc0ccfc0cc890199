/*
 * Handles interaction once a theme scene is ready. OnStart attaches a press detector to the
 * content holder and an animation controller, subscribes to menu clicks, the painting list and the
 * Home button, and schedules the default animation after 1.5 seconds. Both exits, to a painting
 * scene or to the main menu, go through ThemeSceneReleaseResourcesState, with a scene name or an
 * empty string as argument. OnReleaseResourcesWithModel terminates the two commands and removes
 * every subscription made in OnStart.
 */
using BookPainter.UI.Components;
using BookPainter.UI.ThemeScene.Commands;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.States
{
    public sealed class ThemeSceneReadyState : ThemeSceneState
    {
        private DetectPressCommand _detectPressCommand;
        private AnimationSequenceControllCommand _animationConroll;
        private bool _escPressed = false;

        #region State implementation

        protected override void OnStart(object[] args)
        {
            base.OnStart (args);

            _detectPressCommand = MonoCommand.ExecuteOn<DetectPressCommand>(Controller.View.ContentHolderRect.gameObject, Controller);
            _animationConroll = MonoCommand.ExecuteOn<AnimationSequenceControllCommand>(Controller.gameObject, Controller);

            _detectPressCommand.ThemeSceneMenuItemClick += OnMenuItemClick;
            Controller.PaintingListController.SceneSelected += GoToPaintScene;
            Controller.PaintingListController.ListHiden += OnPaintingListHiden;
            Controller.View.HomeButton.onClick.AddListener(GoToMainMenu);

            // Invoke looks the method up by name, so renaming StartPlaying would stop the default
            // animation without a compile error.
            Invoke("StartPlaying", 1.5f);
        }

        /// <summary>
        /// Skips the default animation while the painting list is shown, for example when
        /// ThemeSceneInitState reopened it.
        /// </summary>
        private void StartPlaying()
        {
            if (!Controller.PaintingListController.gameObject.activeSelf)
            {
                _animationConroll.PlayDefault();
            }
        }

        /// <summary>
        /// When the list hides, it plays the animation whose name the list passes back.
        /// </summary>
        private void OnPaintingListHiden(string animName)
        {
            _animationConroll.Play(animName);
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel ();

            _detectPressCommand.Terminate(false);
            _animationConroll.Terminate(false);

            _detectPressCommand.ThemeSceneMenuItemClick -= OnMenuItemClick;
            Controller.PaintingListController.SceneSelected -= GoToPaintScene;
            Controller.PaintingListController.ListHiden -= OnPaintingListHiden;
            Controller.View.HomeButton.onClick.RemoveListener(GoToMainMenu);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate ();
            // Escape first closes an open painting list. Only when no list is open does it return
            // to the main menu, and _escPressed limits that return to one per state.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ProfilerUtils.Log("On Escape");
                bool canClose = true;
                var controller = GetComponent<ThemeSceneController>();
                if (controller != null && controller.PaintingListController.gameObject.activeInHierarchy)
                {
                    controller.PaintingListController.HideList();
                    canClose = false;
                }

                if (canClose)
                {
                    if (_escPressed)
                        return;

                    _escPressed = true;
                    GoToMainMenu();
                }
            }
        }

        /// <summary>
        /// Several scenes open the painting list; otherwise the only scene opens directly, so the
        /// item must hold at least one scene.
        /// </summary>
        private void OnMenuItemClick(ThemeSceneMenuItemController menuItem)
        {
            if (menuItem.PaintingScenes.Count > 1)
            {
                Controller.PaintingListController.Model = menuItem.Model;
                Controller.PaintingListController.ShowList();
            }
            else
            {
                GoToPaintScene(menuItem.PaintingScenes[0]);
            }
        }

        private void GoToPaintScene(string sceneName)
        {
            // Going to a painting scene sets 4 loading pieces, while returning to the main menu
            // sets 8.
            ScreenFaderController.Instance.SetLoadingPiecesCount(4);
            // After this, the Home button no longer calls GoToMainMenu, so it cannot start a
            // second transition during the release.
            Controller.View.HomeButton.onClick.RemoveListener(GoToMainMenu);
            Controller.StateMachine.ApplyState<ThemeSceneReleaseResourcesState>(sceneName);
        }

        private void GoToMainMenu()
        {
            ReturnToMainMenu(Controller);
        }

        /// <summary>
        /// Static so that other code holding a controller can trigger the same exit; the empty
        /// scene name is what sets it apart from GoToPaintScene.
        /// </summary>
        public static void ReturnToMainMenu(ThemeSceneController controller)
        {
            ProfilerUtils.Log("ReturnToMainMenu");
            ScreenFaderController.Instance.SetLoadingPiecesCount(8);
            controller.StateMachine.ApplyState<ThemeSceneReleaseResourcesState>(string.Empty);
        }
        #endregion
    }
}
