/*
 * Drives an about-style popup whose buttons close it, open an email form as a child panel, or open
 * an external page in the browser. Listeners added in OnStart are removed in Unsubscribe, and null
 * entries in the touch-to-close array are skipped both times.
 */
using BookPainter.UI.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups {
    public class AboutUs : PopUpWindowController {
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _emailButton;
        [SerializeField]
        private Button _facebookButton;
        [SerializeField]
        private Button[] _touchToClose;

        private EmailFormPopup _emailForm;
        
        protected override void OnStart() {
            base.OnStart();
            _closeButton.onClick.AddListener(Close);
            _emailButton.onClick.AddListener(OpenEmailForm);
            _facebookButton.onClick.AddListener(GoToFacebook);
            for (int i = 0; i < _touchToClose.Length; i++) {
                if (_touchToClose[i] != null) {
                    _touchToClose[i].onClick.AddListener(Close);
                }
            }
        }
    
        protected override void Unsubscribe() {
            base.Unsubscribe();
            _closeButton.onClick.RemoveListener(Close);
            _emailButton.onClick.RemoveListener(OpenEmailForm);
            _facebookButton.onClick.RemoveListener(GoToFacebook);
            for (int i = 0; i < _touchToClose.Length; i++) {
                if (_touchToClose[i] != null) {
                    _touchToClose[i].onClick.RemoveListener(Close);
                }
            }
        }

        private void GoToFacebook() {
            Application.OpenURL("https://www.facebook.com/examplestudio");
        }

        /// <summary>
        /// The email listener is removed while the form is open, so repeated taps cannot stack
        /// forms; the form's Closed event puts it back.
        /// </summary>
        private void OpenEmailForm() {
            _emailButton.onClick.RemoveListener(OpenEmailForm);
            _emailForm = UIManager.CreatePanel<EmailFormPopup>(gameObject);
            _emailForm.Closed += _emailform_Closed;
        }

        private void _emailform_Closed(PopUpWindowController obj) {
            _emailButton.onClick.AddListener(OpenEmailForm);
        }
    }
}
