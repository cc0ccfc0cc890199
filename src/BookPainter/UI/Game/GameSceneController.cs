/*
 * Runs the "Game" UI scene. On start it passes the two scene names to a state machine that begins
 * at GameInitState. It keeps the drawing tool controllers that states register through
 * AddDrawController, and each one's ToolSelect event feeds the CurrentDrawController setter. When
 * the choice moves between the eraser and another tool, the setter resets the tool being left,
 * then calls Calculate on the new one. OnReleaseResources detaches those handlers. Analytics are
 * logged on entering drawing, on picking a tool by index and on losing app focus.
 */
using BookPainter.Domain.Configs;
using SyroLio.Core;
using SyroLio.States;
using SyroLio.UI;
using System;
using System.Collections.Generic;
using BookPainter.UI.Game.States;
using BookPainter.UI.Game.Components;
using UnityEngine;
using BookPainter.Triggers;

namespace BookPainter.UI.Game
{
    [UISceneName("Game")]
    [WaitForAppReadyTrigger]
    public sealed class GameSceneController : UISceneController, IStateMachineContainer
    {

        [SerializeField]
        public GameSceneView View;

        [SerializeField]
        public GameSceneModel Model;

        /// <summary>
        /// Kept in registration order, so the index given to SetCurrentDrawToolControllerIndex
        /// follows the order in which tools were added.
        /// </summary>
        private List<GameDrawToolController> _drawToolControllers = new List<GameDrawToolController>();

        [SerializeField]
        private string _themeName;

        [SerializeField]
        private string _sceneName;

        /// <summary>
        /// Set when an EreaserController is registered; stays null if none is.
        /// </summary>
        GameDrawToolController _ereaser;
        GameDrawToolController _currentDrawController;
        internal GameDrawToolController CurrentDrawController
        {
            get
            {
                return _currentDrawController;
            }
            set
            {
                // Moving into the eraser from any other tool resets the tool being left to its
                // default.
                if (value is EreaserController && !(_currentDrawController is EreaserController))
                {
                    _currentDrawController.SetDefaultTool();
                }
                else if (!(value is EreaserController) && _ereaser != null)
                {
                    // Any non-eraser choice, once an eraser exists, resets the eraser and shows
                    // the chosen tool through Apear. The chosen tool is treated as a
                    // ToolSetDrawController.
                    _ereaser.SetDefaultTool();
                    (value as ToolSetDrawController).Apear();
                }
                // Calculate runs on every assignment, including when the same tool is chosen
                // again.
                _currentDrawController = value;
                _currentDrawController.Calculate();
            }
        }
        public readonly StateMachine StateMachine;

        /// <summary>
        /// The state machine is bound to this controller, and the model starts empty until the
        /// states fill it.
        /// </summary>
        public GameSceneController()
        {
            StateMachine = new StateMachine(this);
            Model = new GameSceneModel();
        }

        public List<GameDrawToolController> DrawToolControllers
        {
            get { return _drawToolControllers; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Without arguments the scene starts with a fixed scene name and a fixed theme name.
            OnStart(new object[]
                {
                    "LocationFarm_27",
                    "MapFarm"
                });
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // The state gets this controller first, then the two names, so GameInitState reads
            // them at positions 1 and 2.
            StateMachine.ApplyState<GameInitState>(this,args[0],args[1]);
            MonoSingleton<AnalyticsConrtoller>.Instance.LogDravingEnter(args[0] as string); 
        }

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();
            // Each tool was subscribed in AddDrawController, so every subscription is removed
            // here.
            foreach (var drawController in _drawToolControllers)
            {
                drawController.ToolSelect -= OnToolSelect;
            }
		}

		void OnApplicationFocus(bool hasFocus)
		{
			// Only losing focus is logged, tagged with the theme scene name.
			if (!hasFocus) {
				MonoSingleton<AnalyticsConrtoller>.Instance.LogAppExit ("PaintingScene " + Model.ThemeSceneName);
			}
		}

        public void AddDrawController(GameDrawToolController controller)
        {
            // Besides being added to the list, an eraser is also remembered so that the setter can
            // reset it.
            if (controller is EreaserController)
            {
                _ereaser = controller;
            }
            controller.ToolSelect += OnToolSelect;
            _drawToolControllers.Add(controller);
        }

        public void SetCurrentDrawToolControllerIndex(int index)
        {
            // Indexes at or past the number of registered tools are ignored, with no event logged.
            if (index < _drawToolControllers.Count)
            {
                MonoSingleton<AnalyticsConrtoller>.Instance.LogEvent("SelectedPaintingTool", index.ToString());
                CurrentDrawController = _drawToolControllers[index];
            }
        }

        private void OnToolSelect(GameDrawToolController controller)
        {
            CurrentDrawController = controller;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Next(StateCommand previousState)
        {

        }

        /// <summary>
        /// Used by GameInitState as the parent object when it creates tool controllers.
        /// </summary>
        public GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
