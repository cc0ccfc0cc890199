/*
 * Collects a name, an email address and a message and checks them. On success it logs a positive
 * feedback result, schedules the mail one second later, opens a thanks popup with the entered name
 * and closes itself. Closing through the close button or the background logs a negative result
 * instead. A failed check pulses only the first invalid field: the field grows, its placeholder or
 * text turns red, and both are then restored.
 */
using BookPainter.UI.Components;
using SyroLio.UI;
using System.Collections;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace BookPainter.UI.Popups
{
    public sealed class EmailFormPopup : PopUpWindowController
    {
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _sendButton;
        [SerializeField]
        private InputField _nameField;
        [SerializeField]
        private InputField _emailField;
        [SerializeField]
        private InputField _messageField;

        [SerializeField]
        private Button _background;
        private RegexUtilities _validator = new RegexUtilities();

        protected override void OnStart()
        {
            base.OnStart();
            _closeButton.onClick.AddListener(OnClose);
            _sendButton.onClick.AddListener(OnSendClick);
            _background.onClick.AddListener(OnClose);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _closeButton.onClick.RemoveAllListeners();
        }

        private void OnClose()
        {
            AnalyticsConrtoller.Instance.LogFeedbackFormResult(false);
            Close();
        }

        private void OnSendClick()
        {
            // While any field fails its check, nothing is logged or sent and the popup stays open
            // so the user can correct the input.
            if(!Verify())
            {
                return;
            }

            AnalyticsConrtoller.Instance.LogFeedbackFormResult(true);
            // The field texts are read now and passed in as arguments. The coroutine runs on the
            // analytics controller rather than on this popup, because Unity stops a coroutine when
            // its host object is disabled or destroyed, and this popup is closed right after.
            AnalyticsConrtoller.Instance.StartCoroutine(SendEmail(_messageField.text, _nameField.text, _emailField.text));
            UIManager.CreatePanel<ThanksPopup>(transform.parent.gameObject, _nameField.text);
            Close();
        }

        private IEnumerator SendEmail(string message, string username, string senderMail)
        {
            yield return new WaitForSeconds(1f);

            MailSender.SendMail(message, username, senderMail);
        }

        private bool Verify()
        {
            // The && chain stops at the first failure, so checks run in the order name, email,
            // message. With an empty name and a bad email, only the name field pulses.
            if(VerifyUsername() && VerifyEmail() && VerifyMessage())
            {
                return true;
            }

            return false;
        }

        private bool VerifyEmail()
        {
            if(!_validator.IsValidEmail(_emailField.text))
            {
                PulseInvalidField(_emailField);
                return false;
            }

            return true;
        }

        private bool VerifyUsername()
        {
            if(String.IsNullOrEmpty(_nameField.text))
            {
                PulseInvalidField(_nameField);
                return false;
            }

            return true;
        }

        private bool VerifyMessage()
        {
            if(String.IsNullOrEmpty(_messageField.text))
            {
                PulseInvalidField(_messageField);
                return false;
            }

            return true;
        }

        private void PulseInvalidField(InputField toPulse)
        {
            Tweener tween = toPulse.transform.DOScale(1.1f, 0.3f);
            // An active placeholder means the field is showing its hint, so the hint is tinted;
            // otherwise the typed text is tinted.
            if(toPulse.placeholder != null && toPulse.placeholder.isActiveAndEnabled)
            {
                Color startColor = toPulse.placeholder.color;
                toPulse.placeholder.color = Color.red;
                // After the 0.3 s grow to scale 1.1, the field shrinks back to 1 over another 0.3
                // s, and the saved color is restored at that moment.
                tween.OnComplete(() =>
                {
                    toPulse.transform.DOScale(1f, 0.3f);
                    toPulse.placeholder.color = startColor;
                });
            }
            else
            {
                Color startColor = toPulse.textComponent.color;
                toPulse.textComponent.color = Color.red;
                tween.OnComplete(() =>
                {
                    toPulse.transform.DOScale(1f, 0.3f);
                    toPulse.textComponent.color = startColor;
                });
            }
        }
    }
}
