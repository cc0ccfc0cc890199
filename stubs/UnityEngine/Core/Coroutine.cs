// Stand-in for Unity's UnityEngine.Coroutine (engine not available here): a running coroutine stepped by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly string _methodName;
        internal bool _done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _resumeFrame;
        private double _resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _methodName = methodName;
            _stack.Push(routine);
        }

        internal bool IsReady(bool endOfFrame)
        {
            if (endOfFrame || _wait is WaitForEndOfFrame)
            {
                return endOfFrame && _wait is WaitForEndOfFrame;
            }
            if (Time._frameCount < _resumeFrame)
            {
                return false;
            }
            if (_wait is WaitForSeconds)
            {
                return Time._time >= _resumeTime - 1e-5;
            }
            if (_wait is Coroutine other)
            {
                return other._done;
            }
            if (_wait is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        internal void Step()
        {
            _wait = null;
            while (!_done)
            {
                if (_stack.Count == 0 || _owner._destroyed)
                {
                    _done = true;
                    return;
                }
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    _done = true;
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = current;
                _resumeFrame = Time._frameCount + 1;
                if (current is WaitForSeconds seconds)
                {
                    _resumeTime = Time._time + seconds._seconds;
                }
                return;
            }
        }
    }
}
