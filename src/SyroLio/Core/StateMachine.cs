/*
 * Keeps one current state component on the container's GameObject and hands control back to the
 * container when that state finishes. ApplyState releases the previous state, then adds and starts
 * the new one. The container's Next is called only for the current state and only on a normal
 * finish.
 */
namespace SyroLio.Core
{
    /// <summary>
    /// Runs one state at a time on the container's GameObject; commands can run beside it.
    /// </summary>
    public sealed class StateMachine
    {
        #region Fields
        private readonly IStateMachineContainer _container;
        private StateCommand _state;
        #endregion

        public StateMachine(IStateMachineContainer container)
        {
            _container = container;
        }

        #region Public Interface
        public StateCommand State
        {
            get { return _state; }
        }

        public T ApplyState<T>(params object[] args) where T : StateCommand
        {
            if (_state != null)
            {
                // Release does not call Done, so a replaced state never reaches OnStateDone.
                _state.Release();
            }
            var state = _container.GameObject.AddComponent<T>();
            // Done and _state are set before StartCommand, so a state that finishes inside OnStart
            // is still seen as current.
            state.Done = OnStateDone;
            _state = state;
            state.StartCommand(args);
            return state;
        }

        public T Execute<T>(params object[] args) where T : StateCommand
        {
            // Side commands get no Done callback and do not own the GameObject, so releasing one
            // removes only its component.
            return MonoCommand.ExecuteOn<T>(_container.GameObject, args);
        }
        #endregion

        #region Private
        private void OnStateDone(StateCommand state, bool finished)
        {
            if (finished && ReferenceEquals(state, _state))
            {
                _container.Next(state);
            }
        }
        #endregion
    }
}
