/*
 * Stores the result of an operation and delivers it to responders, whether they subscribe before
 * or after completion. Complete is internal and acts only on its first call; later calls are
 * ignored.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    /// <summary>
    /// Result of an asynchronous operation: responders are called once it completes, at once if it already has.
    /// </summary>
    public sealed class AsyncToken<T>
    {
        #region Fields
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();
        private bool _isCompleted;
        private T _result;
        #endregion

        #region Public Interface
        public void AddResponder(Responder<T> responder)
        {
            if (_isCompleted)
            {
                responder.Result(_result);
                return;
            }
            _responders.Add(responder);
        }

        internal void Complete(T result)
        {
            if (_isCompleted)
            {
                return;
            }
            _isCompleted = true;
            _result = result;
            // Responders are copied and the list is cleared before any is called. A responder
            // added during a callback is then called at once by AddResponder, since _isCompleted
            // is already set, rather than changing the list being iterated.
            var responders = _responders.ToArray();
            _responders.Clear();
            foreach (var responder in responders)
            {
                responder.Result(result);
            }
        }
        #endregion
    }
}
