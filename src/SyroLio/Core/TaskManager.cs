/*
 * Runs StateCommand components one after another on the TaskManager singleton's GameObject. Add
 * attaches the component at once but starts it only when it reaches the head of the queue. Each
 * task's Done callback clears the current task, raises TaskCompleted and starts the next.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
    /// <summary>
    /// Persistent queue running commands one at a time on the singleton's GameObject.
    /// </summary>
    public sealed class TaskManager : MonoSingleton<TaskManager>
    {
        #region Fields
        private readonly Queue<KeyValuePair<StateCommand, object[]>> _queue = new Queue<KeyValuePair<StateCommand, object[]>>();
        private StateCommand _current;
        #endregion

        public event Action<StateCommand> TaskCompleted;

        #region Public Interface
        public T Add<T>(params object[] args) where T : StateCommand
        {
            // Waiting tasks sit on the GameObject without running, because OnUpdate is forwarded
            // only while a command is running.
            var task = gameObject.AddComponent<T>();
            task.Done = OnTaskDone;
            _queue.Enqueue(new KeyValuePair<StateCommand, object[]>(task, args));
            // When nothing is running, the first task begins inside Add.
            if (_current == null)
            {
                StartNext();
            }
            return task;
        }

        public bool IsBusy()
        {
            return _current != null || _queue.Count > 0;
        }

        public StateCommand CurrentTask()
        {
            return _current;
        }
        #endregion

        #region Private
        private void StartNext()
        {
            if (_queue.Count == 0)
            {
                return;
            }
            var next = _queue.Dequeue();
            _current = next.Key;
            _current.StartCommand(next.Value);
        }

        private void OnTaskDone(StateCommand task, bool finished)
        {
            // Both finished and terminated tasks advance the queue; the flag is ignored.
            if (!ReferenceEquals(task, _current))
            {
                return;
            }
            _current = null;
            if (TaskCompleted != null)
            {
                TaskCompleted(task);
            }
            // A TaskCompleted handler may already have started a task through Add, so the queue
            // advances only if it is still idle.
            if (_current == null)
            {
                StartNext();
            }
        }
        #endregion
    }
}
