// Stand-in for Unity's UnityEngine.Input (engine not available here): one finger and the keys, set by the player and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        private enum PendingKind
        {
            Down,
            Move,
            Up
        }

        private static readonly Queue<KeyValuePair<PendingKind, Vector2>> _pending = new Queue<KeyValuePair<PendingKind, Vector2>>();
        private static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static bool _hasTouch;
        private static Touch _touch;
        private static Touch? _clickTouch;
        private static Vector2 _lastPosition;

        static Input()
        {
            EngineLoop.OnReset += () =>
            {
                _pending.Clear();
                _pendingKeys.Clear();
                _keysDown.Clear();
                _hasTouch = false;
                _touch = default(Touch);
                _clickTouch = null;
                _lastPosition = Vector2.zero;
            };
        }

        #region Game-facing members

        public static bool touchPressureSupported => false;

        public static int touchCount => _clickTouch.HasValue || _hasTouch ? 1 : 0;

        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { CurrentTouch };

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return CurrentTouch;
        }

        public static Vector3 mousePosition => _clickTouch.HasValue ? _clickTouch.Value.position : _lastPosition;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touchCount > 0 && CurrentTouch.phase != TouchPhase.Ended && CurrentTouch.phase != TouchPhase.Canceled;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        private static Touch CurrentTouch => _clickTouch ?? _touch;

        #endregion

        #region Driver (player and tests)

        // Each simulated change shows in one frame, in the order given: Began the frame after the touch, then Stationary;
        // Moved for one frame after a move; Ended for one frame after the release, then no touch.
        public static void SimulateTouchDown(Vector2 screenPos)
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Vector2>(PendingKind.Down, screenPos));
        }

        public static void SimulateTouchMove(Vector2 screenPos)
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Vector2>(PendingKind.Move, screenPos));
        }

        public static void SimulateTouchUp()
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Vector2>(PendingKind.Up, Vector2.zero));
        }

        // The key is down for the next frame.
        public static void SimulateKeyDown(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        #endregion

        #region Player loop

        internal static void BeginFrameInternal()
        {
            _keysDown.Clear();
            _keysDown.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
            if (_pending.Count == 0)
            {
                Advance();
                return;
            }
            KeyValuePair<PendingKind, Vector2> change = _pending.Dequeue();
            if (change.Key == PendingKind.Down)
            {
                _hasTouch = true;
                _touch = NewTouch(change.Value, TouchPhase.Began);
            }
            else if (!_hasTouch || _touch.phase == TouchPhase.Ended)
            {
                Advance();
            }
            else if (change.Key == PendingKind.Move)
            {
                _touch = NewTouch(change.Value, TouchPhase.Moved);
            }
            else
            {
                _touch = NewTouch(_touch.position, TouchPhase.Ended);
            }
            _lastPosition = _touch.position;
        }

        internal static void EndFrameInternal()
        {
            _keysDown.Clear();
        }

        private static void Advance()
        {
            if (!_hasTouch)
            {
                return;
            }
            if (_touch.phase == TouchPhase.Ended)
            {
                _hasTouch = false;
                _touch = default(Touch);
            }
            else
            {
                _touch = NewTouch(_touch.position, TouchPhase.Stationary);
            }
        }

        private static Touch NewTouch(Vector2 position, TouchPhase phase)
        {
            return new Touch
            {
                fingerId = 0,
                position = position,
                phase = phase,
                pressure = 1f,
                maximumPossiblePressure = 1f
            };
        }

        // EventSystem.SimulateClick shows its finger while the handlers run.
        internal static void SetClickTouchInternal(Vector2 position, TouchPhase phase)
        {
            _clickTouch = NewTouch(position, phase);
        }

        internal static void ClearClickTouchInternal()
        {
            _clickTouch = null;
        }

        #endregion
    }
}
