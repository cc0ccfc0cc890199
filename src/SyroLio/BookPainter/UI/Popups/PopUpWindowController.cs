/*
 * Gives popups a single close path and back-key handling. StartController calls OnStart(args),
 * passing an empty array if none were given, and that calls OnStart(), where the popup joins
 * BackButtonManager's stack unless a subclass opts out. Each frame, the popup on top of that stack
 * closes on Escape.
 */
using System;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.Popups
{
    /// <summary>
    /// Base of the popups: both OnStart forms run (OnStart(args) then OnStart()), the back key closes the top popup,
    /// Close unsubscribes, leaves the back-button stack, raises Closed and destroys the popup.
    /// </summary>
    public class PopUpWindowController : UIController
    {
        private bool _isClosed;

        public event Action<PopUpWindowController> Closed;

        #region Public Interface
        public virtual void Init(params object[] args)
        {
        }

        public virtual void Close()
        {
            // A second Close, such as the back key followed by a button in the same frame, returns
            // here. This way Closed is not raised twice and Destroy is not repeated.
            if (_isClosed)
            {
                return;
            }
            _isClosed = true;
            Unsubscribe();
            BackButtonManager.RemoveOpenedPopup(this);
            if (Closed != null)
            {
                Closed(this);
            }
            Destroy(gameObject);
        }
        #endregion

        #region Overridables
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            OnStart();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (ShouldAddPopupToBackManager())
            {
                BackButtonManager.AddOpenedPopup(this);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (Input.GetKeyDown(KeyCode.Escape) && BackButtonManager.IsTop(this))
            {
                BackButtonManager.BackHandled();
                Close();
            }
        }

        protected virtual void Unsubscribe()
        {
        }

        protected virtual bool ShouldAddPopupToBackManager()
        {
            return true;
        }

        internal override void StartController()
        {
            // A null StartArgs becomes an empty array, so overrides can read args.Length.
            OnStart(StartArgs ?? new object[0]);
        }
        #endregion
    }
}
