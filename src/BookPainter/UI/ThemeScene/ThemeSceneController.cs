/*
 * Owns the theme map's state machine and the group controllers built for it, and exposes the
 * ThemeSceneView on the same object. Starting without arguments opens the default theme through
 * the args overload. Starting with arguments applies ThemeSceneInitState with those arguments.
 * Next only logs which state finished.
 */
using System.Collections.Generic;
using BookPainter.Triggers;
using BookPainter.UI.ThemeScene.Behaviours;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.ThemeScene
{
    /// <summary>
    /// Controller of a theme map scene ("Controller" object, beside its ThemeSceneView): started with the theme
    /// name, it applies ThemeSceneInitState; its states live on the same object.
    /// </summary>
    [UISceneName("ThemeScene")]
    [WaitForAppReadyTrigger]
    public sealed class ThemeSceneController : UISceneController, IStateMachineContainer
    {
        private const string DefaultTheme = "MapFarm";

        public readonly StateMachine StateMachine;
        /// <summary>
        /// ClearCachedScene destroys these groups' objects and empties this list.
        /// </summary>
        public readonly List<ThemeGroupController> GroupControllers = new List<ThemeGroupController>();

        private ThemeSceneView _view;

        public ThemeSceneController()
        {
            // Built in the constructor so the machine exists before any Unity callback. It
            // receives this controller as its container.
            StateMachine = new StateMachine(this);
        }

        public ThemeSceneView View
        {
            get
            {
                // The view is looked up on first use and cached. Unity's null check also treats a
                // destroyed view as missing, so it is fetched again.
                if (_view == null)
                {
                    _view = GetComponent<ThemeSceneView>();
                }
                return _view;
            }
        }

        public ThemeSceneModel Model { get; set; }

        public PaintingListContoller PaintingListController
        {
            get { return View.PaintingListController; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        #region Start
        protected override void OnStart()
        {
            base.OnStart();
            // With no start arguments the map opens for MapFarm.
            OnStart(new object[] { DefaultTheme });
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            ApplySceneInitState(args);
        }

        /// <summary>(Re)starts the scene for the theme named by args[0].</summary>
        public void ApplySceneInitState(object[] args)
        {
            StateMachine.ApplyState<ThemeSceneInitState>(args);
        }
        #endregion

        public void Next(StateCommand previousState)
        {
            ProfilerUtils.Log("ThemeSceneController: " + previousState.GetType().Name + " finished");
        }
    }
}
