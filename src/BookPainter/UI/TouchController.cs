/*
 * Reads pointer input fresh on every property access, with touches taking precedence over the left
 * mouse button. Finger IDs come from the current Input.touches, and LastID picks the final entry.
 * GetTouchById searches the current touches by finger ID and falls back to a default Touch when
 * nothing matches. The cached arrays are only the last snapshot taken and are not used across
 * reads.
 */
using System.Linq;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI {
    public class TouchController : MGComponent
    {
        /// <summary>
        /// A default-constructed Touch, whose position is zero, returned when no touch matches.
        /// </summary>
        private static readonly Touch DefaultTouch = new Touch();
        public bool IsTouched
        {
            get { return Input.touchCount > 0 || Input.GetMouseButton(0); }
        }

        private Touch[] _touches = new Touch[0];
        private int[] _touchesId = new int[0];

        public int LastID
        {
            get
            {
                int[] ids = TouchesID;
                if (ids.Length == 0)
                {
                    // With no touches this is -1, so LastTouchPosition finds no match and returns
                    // zero even while the mouse is down.
                    return -1;
                }
                return ids[ids.Length-1];
            }
        }

        public int[] TouchesID
        {
            get
            {
                if (Input.touchCount == 0)
                {
                    return new int[0];
                }
                _touches = Input.touches;
                _touchesId = _touches.Select(t => t.fingerId).ToArray();
                return _touchesId;
            }
        }
        public Vector3 TouchPosition
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    return Input.GetTouch(0).position;
                }
                // Used whenever there is no touch, even when no mouse button is pressed.
                return Input.mousePosition;
            }
        }

        public Vector3 LastTouchPosition
        {
            get { return GetTouchById(LastID).position; }
        }

        public Touch GetTouchById(int fingerId)
        {
            if (Input.touchCount == 0)
            {
                return DefaultTouch;
            }
            _touches = Input.touches;
            for (int i = 0; i < _touches.Length; i++)
            {
                if (_touches[i].fingerId == fingerId)
                {
                    return _touches[i];
                }
            }
            return DefaultTouch;
        }
    }
}
