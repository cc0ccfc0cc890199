/*
 * A modal message popup, created under the object tagged CanvasPopup, shows either a single OK
 * button or a yes/no pair and translates its message. Show returns null when no such anchor
 * exists, so callers must check the result before subscribing to its events. Each button raises
 * its event and then closes the popup. A click on the background only closes it and raises no
 * event.
 */
using System;
using SyroLio.MVC;
using SyroLio.UI;
using UnityEngine.UI;
using UnityEngine;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public class MessageBox : PopUpWindowController
    {
        [SerializeField]
        private Button _yesButton;
        [SerializeField]
        private Button _noButton;
        [SerializeField]
        private Button _okButton;
        [SerializeField]
        private Button _background;
        [SerializeField]
        private Text _yesButtonText;
        [SerializeField]
        private Text _noButtonText;
        [SerializeField]
        private Text _okButtonText;
        [SerializeField]
        private Text _message;
        
        /// <summary>
        /// These English texts pass through Translate in InitPopup, so they also serve as
        /// localization keys.
        /// </summary>
        public static readonly string PURCHASES_RESTORED = "Your purchases have been restored!";
        public static readonly string NOTHING_TO_RESTORE = "You have no purchases to restore";
        public static readonly string NO_INTERNET = "Please check Internet connection";
        public static readonly string THIS_ITEM_WAS_BOUGHT = "This item was bought";
        public static readonly string THIS_ITEM_CAN_BE_RESTORED = "This item can be restored";
        
        /// <summary>
        /// Only the one-button case has a name here; other layouts go through the int overload.
        /// </summary>
        public enum ButtonsVariation
        {
            Ok = 1
        }

        public static class Style
        {
            public const ButtonsVariation Ok = ButtonsVariation.Ok;
        }

        public static MessageBox Show(ButtonsVariation buttons, string message)
        {
            return Show((int)buttons, message);
        }

        public event Action OnYesClick;
        public event Action OnNoClick;
        public event Action OnOKClick;

        
        /// <summary>
        /// A buttons_count of 1 gives the OK layout, and any other value gives yes/no.
        /// </summary>
        public static MessageBox Show(int buttons_count, string message)
        {
            MessageBox window = null;
            GameObject anchor = GetPopupAnchor();
            if (anchor != null)
            {
                window = UIManager.CreatePanel<MessageBox>(GetPopupAnchor(), false);
                // The layout and text are set as soon as the panel is created, so the returned
                // window is ready for callers to attach handlers.
                window.InitPopup(buttons_count,message);
            }
            return window;
        }

        private static GameObject GetPopupAnchor()
        {
            return GameObject.FindWithTag("CanvasPopup");
        }

        protected override void OnStart()
        {
            base.OnStart();
            _yesButton.onClick.AddListener(onYesClick);
            _noButton.onClick.AddListener(onNoClick);
            _okButton.onClick.AddListener(onOkClick);
            _background.onClick.AddListener(Close);
        }

        protected override void Unsubscribe()
        {
            _yesButton.onClick.RemoveListener(onYesClick);
            _noButton.onClick.RemoveListener(onNoClick);
            _okButton.onClick.RemoveListener(onOkClick);
            _background.onClick.RemoveListener(Close);
        }

        public void InitPopup(int buttons_count,string text)
        {
            // For example, Show(ButtonsVariation.Ok, …) casts to 1 and hides yes and no, while
            // Show(2, …) hides only OK.
            if(buttons_count == 1)
            {
                _yesButton.gameObject.SetActive(false);
                _noButton.gameObject.SetActive(false);
            }
            else
            {
                _okButton.gameObject.SetActive(false);
            };
            _message.text = Localizator.Instance.Translate(text);
        }

        private void onYesClick()
        {
            // The event is raised before Close, so handlers run while the popup still exists.
            ActionUtils.SafeInvoke(OnYesClick);
            Close();
        }

        private void onNoClick()
        {
            ActionUtils.SafeInvoke(OnNoClick);
            Close();
        }

        private void onOkClick()
        {
            ActionUtils.SafeInvoke(OnOKClick); 
            Close();
        }
    }
}
