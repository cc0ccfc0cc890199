/*
 * Tracks open popups in the order they were opened, so the most recent one handles the back key.
 * It records the time of the last handled press, so one press is acted on only once per frame.
 */
using System.Collections.Generic;
using BookPainter.UI.Popups;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// Stack of the open popups for the Android back key: the top one closes on back; the app may exit when none is open.
    /// </summary>
    public static class BackButtonManager
    {
        #region Fields
        private static readonly List<PopUpWindowController> _openedPopups = new List<PopUpWindowController>();
        /// <summary>
        /// -1 never equals Time.time, so no frame counts as handled before the first press.
        /// </summary>
        private static float _lastBackTime = -1f;
        #endregion

        #region Public Interface
        public static void Init()
        {
            _openedPopups.Clear();
        }

        public static bool CanExit()
        {
            _openedPopups.RemoveAll(popup => popup == null);
            // Destroyed popups are pruned first. Exit is allowed only when no popup is open and no
            // press was handled this frame, so the press that closed the last popup does not also
            // exit.
            return _openedPopups.Count == 0 && _lastBackTime != Time.time;
        }

        public static void AddOpenedPopup(PopUpWindowController popup)
        {
            // Re-adding an open popup keeps its original place in the stack.
            if (!_openedPopups.Contains(popup))
            {
                _openedPopups.Add(popup);
            }
        }

        public static void RemoveOpenedPopup(PopUpWindowController popup)
        {
            _openedPopups.Remove(popup);
        }
        #endregion

        #region Back Key
        internal static bool IsTop(PopUpWindowController popup)
        {
            _openedPopups.RemoveAll(item => item == null);
            // Example: A then B are open. On back, IsTop(B) is true and B calls BackHandled;
            // IsTop(A) then stays false for the rest of that frame because Time.time has not
            // changed.
            return _openedPopups.Count > 0 && ReferenceEquals(_openedPopups[_openedPopups.Count - 1], popup)
                && _lastBackTime != Time.time;
        }

        internal static void BackHandled()
        {
            _lastBackTime = Time.time;
        }
        #endregion
    }
}
