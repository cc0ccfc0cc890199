/*
 * Thank-you popup that makes its name and message texts localizable and closes when the background
 * or the close button is pressed. One frame after start, it appends an optional user name taken
 * from the first init argument to the name text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BookPainter.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using FenroVio.Localization;
using BookPainter;


namespace BookPainter.UI.Popups
{
    public class ThanksPopup: PopUpWindowController
    {
        [SerializeField]
        private Text _nameText;

        [SerializeField]
        private Text _message;

        [SerializeField]
        private Button _bg;

        [SerializeField]
        private Button _closeButton;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _nameText.gameObject.AddComponent<LocalizeableText>();
            _message.gameObject.AddComponent<LocalizeableText>();
            _bg.onClick.AddListener(OnClose);
            _closeButton.onClick.AddListener(OnClose);
            StartCoroutine(OnLocalize(args));
        }

        private IEnumerator OnLocalize(object[] args)
        {
            // Appending at the end of the frame adds the name to whatever text the label holds by
            // then.
            yield return new WaitForEndOfFrame();

            // A missing, null, empty or non-string first argument leaves the text unchanged. For
            // example, the text "Thanks" with the argument "Reader" becomes "Thanks, Reader!".
            string userName = args != null && args.Length > 0 ? args[0] as String : null;
            if (!string.IsNullOrEmpty(userName)) 
            {
                _nameText.text = _nameText.text + ", " + userName + "!";
            }
        }

        private void OnClose()
        {
            Close();
        }
    }
}
