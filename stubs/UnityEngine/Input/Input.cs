// Stand-in for Unity's UnityEngine.Input (engine not available here): the fingers and the keys, set by the player and the tests.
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

        private static readonly Queue<KeyValuePair<PendingKind, Touch>> _pending = new Queue<KeyValuePair<PendingKind, Touch>>();
        private static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static Touch? _clickTouch;
        private static Vector2 _lastPosition;

        static Input()
        {
            EngineLoop.OnReset += () =>
            {
                _pending.Clear();
                _pendingKeys.Clear();
                _keysDown.Clear();
                _touches.Clear();
                _clickTouch = null;
                _lastPosition = Vector2.zero;
            };
        }

        #region Game-facing members

        /// <summary>
        /// Fixed false here, unlike Unity, where it tells whether the device reports touch
        /// pressure.
        /// </summary>
        public static bool touchPressureSupported => false;

        /// <summary>
        /// While a click touch is set, it replaces every simulated finger: the count is 1 and only
        /// it is returned, which Unity has no counterpart for.
        /// </summary>
        public static int touchCount => _clickTouch.HasValue ? 1 : _touches.Count;

        public static Touch[] touches => _clickTouch.HasValue ? new[] { _clickTouch.Value } : _touches.ToArray();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return _clickTouch ?? _touches[index];
        }

        /// <summary>
        /// Unity gives the mouse pointer here; this stub gives the click touch, else the first
        /// finger's position at the last frame start, kept after all fingers lift.
        /// </summary>
        public static Vector3 mousePosition => _clickTouch.HasValue ? _clickTouch.Value.position : _lastPosition;

        public static bool GetMouseButton(int button)
        {
            // Unity reads the mouse; here only button 0 answers, true from Began until the first
            // or click touch is Ended or Canceled.
            return button == 0 && touchCount > 0 && CurrentTouch.phase != TouchPhase.Ended && CurrentTouch.phase != TouchPhase.Canceled;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        private static Touch CurrentTouch => GetTouch(0);

        #endregion

        #region Driver (player and tests)

        // Each simulated change shows in one frame, in the order given, one change a finger a frame: Began the frame after
        // the touch, then Stationary; Moved for one frame after a move; Ended for one frame after the release, then no touch.
        public static void SimulateTouchDown(Vector2 screenPos, int finger = 0)
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Touch>(PendingKind.Down, NewTouch(screenPos, TouchPhase.Began, finger)));
        }

        public static void SimulateTouchMove(Vector2 screenPos, int finger = 0)
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Touch>(PendingKind.Move, NewTouch(screenPos, TouchPhase.Moved, finger)));
        }

        public static void SimulateTouchUp(int finger = 0)
        {
            _pending.Enqueue(new KeyValuePair<PendingKind, Touch>(PendingKind.Up, NewTouch(Vector2.zero, TouchPhase.Ended, finger)));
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
            var changed = new HashSet<int>();
            // The loop stops at the first queued change for a finger already changed this frame,
            // so everything queued behind it, other fingers too, waits.
            while (_pending.Count > 0 && !changed.Contains(_pending.Peek().Value.fingerId))
            {
                KeyValuePair<PendingKind, Touch> change = _pending.Dequeue();
                int index = _touches.FindIndex(t => t.fingerId == change.Value.fingerId);
                if (change.Key == PendingKind.Down)
                {
                    _touches.RemoveAll(t => t.fingerId == change.Value.fingerId);
                    _touches.Insert(index < 0 ? _touches.Count : index, change.Value);
                }
                else if (index < 0 || _touches[index].phase == TouchPhase.Ended)
                {
                    // A move or release with no finger down: the frame only advances that finger.
                    if (index >= 0)
                    {
                        Advance(index);
                    }
                }
                else
                {
                    Vector2 position = change.Key == PendingKind.Move ? change.Value.position : _touches[index].position;
                    _touches[index] = NewTouch(position, change.Value.phase, change.Value.fingerId);
                }
                changed.Add(change.Value.fingerId);
            }
            for (int i = _touches.Count - 1; i >= 0; i--)
            {
                if (!changed.Contains(_touches[i].fingerId))
                {
                    Advance(i);
                }
            }
            if (_touches.Count > 0)
            {
                _lastPosition = _touches[0].position;
            }
        }

        internal static void EndFrameInternal()
        {
            _keysDown.Clear();
        }

        private static void Advance(int index)
        {
            if (_touches[index].phase == TouchPhase.Ended)
            {
                _touches.RemoveAt(index);
            }
            else
            {
                _touches[index] = NewTouch(_touches[index].position, TouchPhase.Stationary, _touches[index].fingerId);
            }
        }

        private static Touch NewTouch(Vector2 position, TouchPhase phase, int finger = 0)
        {
            return new Touch
            {
                fingerId = finger,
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
