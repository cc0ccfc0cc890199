using System;
using BookPainter.States;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter
{
    /// <summary>
    /// The app's lifetime controller, made by the first AppController.Instance: loads the model (AppInitializeState),
    /// then starts the services (AppReadyState) and reports ready, which releases the scenes waiting for it.
    /// </summary>
    public sealed class AppController : MonoSingleton<AppController>, IStateMachineContainer
    {
        private StateMachine _stateMachine;

        public event Action Ready;

        public AppModel Model { get; private set; }

        public bool IsReady { get; private set; }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected override void Init()
        {
            base.Init();
            ProfilerUtils.StartProfile("GameStart");
            _stateMachine = new StateMachine(this);
            _stateMachine.ApplyState<AppInitializeState>();
        }

        public void ApplyModel(AppModel model)
        {
            Model = model;
            AppModel.Instance = model;
        }

        /// <summary>The init state has finished, also when it failed and made a fresh model: start the app.</summary>
        public void Next(StateCommand previousState)
        {
            if (!(previousState is AppInitializeState))
            {
                return;
            }
            _stateMachine.ApplyState<AppReadyState>();
            IsReady = true;
            ActionUtils.SafeInvoke(Ready);
        }

        /// <summary>Leaving the app commits the model's unsaved changes (the sound settings).</summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus && Model != null)
            {
                Model.Commit();
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (AppModel.Instance == Model)
            {
                AppModel.Instance = null;
            }
        }
    }
}
