using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Owner of a StateMachine: the GameObject its states live on, and the hand-over when a state finishes.
    /// </summary>
    public interface IStateMachineContainer
    {
        GameObject GameObject { get; }

        void Next(StateCommand previousState);
    }
}
