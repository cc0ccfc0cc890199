/*
 * Controls the main menu scene. On start it creates a state machine bound to itself and enters
 * MenuInitState, which later moves on to MenuReadyState. The states reach the model and the view
 * through this controller.
 */
using BookPainter.Domain.Configs;
using BookPainter.Triggers;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.MainMenu.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.MainMenu
{
    [UISceneName("Menu")]
    [WaitForAppReadyTrigger]
    public class MainMenuController : UISceneController, IStateMachineContainer
    {
        private TouchController _touchController;
        public MainMenuModel Model { get; internal set; }
        [SerializeField]internal MainMenuView View;
        public StateMachine StateMachine;        

        /// <summary>
        /// Adds a TouchController to this GameObject on first access and reuses it after that.
        /// </summary>
        public TouchController TouchController
        {
            get
            {
                if (_touchController == null)
                {
                    _touchController = gameObject.AddComponent<TouchController>();
                }
                return _touchController;
            }
        }
        

        /// <summary>
        /// Losing focus, such as the app going to the background, is logged as an exit from the
        /// main menu.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                AnalyticsConrtoller.Instance.LogAppExit("MainMenu");
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            StateMachine = new StateMachine(this);
            StateMachine.ApplyState<MenuInitState>(this);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
