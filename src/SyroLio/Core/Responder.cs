/*
 * Wraps an optional callback so a result can be delivered without a null check at the call site.
 */
using System;

namespace SyroLio.Core
{
    /// <summary>
    /// Callback wrapper handed to an AsyncToken.
    /// </summary>
    public sealed class Responder<T>
    {
        private readonly Action<T> _onResult;

        public Responder(Action<T> onResult)
        {
            _onResult = onResult;
        }

        internal void Result(T value)
        {
            // A null callback makes Result a no-op.
            if (_onResult != null)
            {
                _onResult(value);
            }
        }
    }
}
