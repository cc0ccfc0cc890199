/*
 * Parental gate: three distinct digits from 1 to 9 are drawn once, their localized names are
 * shown, and the user must press the digit toggles in that order. A correct press removes the
 * front of the remaining queue and highlights the names done so far. A wrong press counts a
 * mistake at the current position, shakes the toggles and restarts the same sequence from the
 * first digit. Success, too many mistakes at one position, or the close button all end in
 * ClosePopup, which plays a pass or fail sound, closes, logs the result and stops the voice-over.
 * Callers read Result and WasClosedByButton from their Closed handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BookPainter.UI.Components;
using DG.Tweening;
using SyroLio.Core;
using BookPainter.UI.Managers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace BookPainter.UI.Popups
{
    public class AgeVerifyingPopup : PopUpWindowController
    {
        public const string OptionsShopTarget = "OptionsShopTarget";
        public const string MainMenuShopTarget = "MainMenuShopTarget";
        public const string CollectiblesShopTarget = "CollectiblesShopTarget";
        public const string OptionsTarget = "OptionsTarget";
        public const string CrossOfferingTarget = "CrossOfferingTarget";
        public const string RateUsTarget = "RateUsTarget";
        public const string ShareNameMiniGameTarget = "ShareNameMiniGameTarget";

        /// <summary>
        /// A position fails the gate on its fifth wrong press there, because the check is "greater
        /// than" this value, not "equal to".
        /// </summary>
        private const int MaxMistakesCount = 4;

        [SerializeField]
        private Text _questText;

        [SerializeField]
        private Transform _togglesContainer;

        [SerializeField]
        private Transform _animationContainer;

        /// <summary>
        /// Starts as a no-op delegate, so it can be invoked without a null check.
        /// </summary>
        public Action<bool> OnFinished = new Action<bool>((bool result) => { return; });

        public bool Result
        {
            get { return _result; }
        }

        private bool _result;
        private bool _closedByButton;

        /// <summary>
        /// Wrong presses per sequence position, indexed by this array's Length minus the remaining
        /// queue count, so its length must equal the number of required digits (three). A
        /// position's count survives restarts and is cleared only when that position is answered
        /// correctly.
        /// </summary>
        private int[] _mistakesCount = new int[3];

        /// <summary>
        /// Queue of digits still to press; index 0 is the next expected one. It is rebuilt from
        /// _requiredNumbers on every reset.
        /// </summary>
        private List<int> _requiredNumbersList;
        /// <summary>
        /// The full sequence, generated once per popup instance and reused on every reset, so a
        /// mistake restarts the same digits rather than drawing new ones.
        /// </summary>
        private int[] _requiredNumbers;

        /// <summary>
        /// Guards OnClose against repeated taps during the 0.1 second delay before closing.
        /// </summary>
        private bool _closing;

        /// <summary>
        /// Replays the language-specific voice-over on demand.
        /// </summary>
        public void OnCircleTap()
        {
            PlayVoiceOver();
        }

        public void OnClose()
        {
            if (_closing)
            {
                return;
            }
            _closing = true;
            _closedByButton = true;
            _result = false;
            // Invoke looks up ClosePopup by its name string, so renaming that method silently
            // breaks the close button.
            Invoke("ClosePopup", 0.1f);
        }

        /// <summary>
        /// Each digit toggle's GameObject name must be its digit; Convert.ToInt32 throws
        /// FormatException for any other name.
        /// </summary>
        public void OnNumberPressed(Toggle toggle)
        {
            // Ignores presses once the whole sequence has been entered.
            if (_requiredNumbersList.Count == 0) return;

            FMODWrapper.Instance.PlaySound("GateTap");

            var number = Convert.ToInt32(toggle.name);
            if (number == _requiredNumbersList[0])
            {
                // The index is computed before RemoveAt, so it is the position just answered.
                // Example: with all three digits remaining it is 3 - 3 = 0; after one correct
                // press it is 3 - 2 = 1.
                _mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count] = 0;
                _requiredNumbersList.RemoveAt(0);

                // Passes how many digits are done, e.g. 3 - 2 = 1 after the first correct press,
                // so the first name gets highlighted.
                UpdateTexts(_requiredNumbers.Length - _requiredNumbersList.Count);

                if (_requiredNumbersList.Count == 0)
                {
                    _result = true;
                    ClosePopup();
                }
            }
            else
            {
                // The count is kept per position: with one digit done, mistakes go to index 1.
                // Because the reset below refills the queue, the user must get back to that
                // position before its count grows again.
                _mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count]++;
                toggle.isOn = false;

                // Example: four earlier wrong presses at this position plus this one make 5, which
                // exceeds 4 and fails the gate.
                if (_mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count] > MaxMistakesCount)
                {
                    _result = false;
                    ClosePopup();
                }

                ShakeToggles();
                // Refills the queue with the same three digits, clears the highlight and unchecks
                // every toggle.
                ResetParentalGate();
            }
        }

        public bool WasClosedByButton
        {
            get { return _closedByButton; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            ResetParentalGate();
            // Cleared on each start so OnClose can run.
            _closing = false;

            //Fix scale for different screen sizes
            float scale = 0.47f * (Screen.width * 3f) / (Screen.height * 4f);
            // The scale grows with the aspect ratio: at 1024x768 it is 0.47 * 3072 / 3072 = 0.47;
            // at 1920x1080 it is 0.47 * 5760 / 4320 ≈ 0.627.
            _animationContainer.localScale = new Vector3(scale, scale, 1f);

            // The voice-over starts one second after the popup starts.
            StartCoroutine(PlayVoiceOverCoroutine());
        }

        private void ResetParentalGate()
        {
            CreateOrUpdateRequirement();
            UpdateTexts(0);
            ResetToggles();
        }

        /// <summary>
        /// The first call draws the sequence; later calls only copy it back into a fresh queue.
        /// </summary>
        private void CreateOrUpdateRequirement()
        {
            _requiredNumbersList = new List<int>();
            if (_requiredNumbers == null)
            {
                while (_requiredNumbersList.Count < 3)
                {
                    // The int overload of Random.Range excludes its upper bound, so digits are 1
                    // to 9. The loop retries duplicates until three distinct digits are collected.
                    int number = Random.Range(1, 10);
                    if (!_requiredNumbersList.Contains(number))
                    {
                        _requiredNumbersList.Add(number);
                    }
                }
                _requiredNumbers = _requiredNumbersList.ToArray();
            }
            else
            {
                for (int i = 0; i < _requiredNumbers.Length; i++)
                {
                    _requiredNumbersList.Add(_requiredNumbers[i]);
                }
            }
        }

        /// <summary>
        /// Builds one line of the three localized names joined by comma and space, wrapping the
        /// first rightAnswers names in a rich-text colour tag. Example: digits 3, 7, 5 with
        /// rightAnswers 1 give the translated "three" in colour, then "seven" and "five" plain.
        /// </summary>
        private void UpdateTexts(int rightAnswers)
        {
            string resultingText = string.Empty;
            for (int i = 0; i < _requiredNumbers.Length; i++)
            {
                string numberText = GetTextForNumber(_requiredNumbers[i]);
                if (i < rightAnswers)
                {
                    numberText = "<color=#FEB940>" + numberText + "</color>";
                }
                // The separator is added after indices 0 and 1 only, which assumes exactly three
                // digits.
                if (i < 2)
                {
                    numberText += ", ";
                }
                resultingText += numberText;
            }

            _questText.text = resultingText;
            ProfilerUtils.Log(resultingText);
        }

        private void ResetToggles()
        {
            Toggle[] toggles = _togglesContainer.GetComponentsInChildren<Toggle>();
            foreach (var t in toggles)
            {
                t.isOn = false;
            }
        }

        /// <summary>
        /// Each round moves the container to local X -30 and then +30, taking 0.05 s per move. It
        /// recurses until loopCount reaches 0, then returns to X 0. The default of 3 runs four
        /// rounds, nine moves in all, about 0.45 s. Positions are absolute, so the container's
        /// resting X is assumed to be 0.
        /// </summary>
        private void ShakeToggles(int loopCount = 3)
        {
            float shake_time = 0.05f;
            float distance = 30f;
            _togglesContainer.DOLocalMoveX(-distance, shake_time).SetEase(Ease.Linear).OnComplete(() => {
                _togglesContainer.DOLocalMoveX(distance, shake_time).SetEase(Ease.Linear).OnComplete(() => {
                    if (loopCount <= 0)
                    {
                        _togglesContainer.DOLocalMoveX(0.0f, shake_time).SetEase(Ease.Linear);
                    }
                    else
                    {
                        ShakeToggles(loopCount - 1);
                    }
                });
            });
        }

        /// <summary>
        /// Keys are lowercased before translation, e.g. "NumberOne" is looked up as "numberone".
        /// Digits outside 1 to 9 yield an empty string.
        /// </summary>
        private string GetTextForNumber(int number)
        {
            string result = string.Empty;
            switch (number)
            {
                case 1:
                    result = Localizator.Instance.Translate("NumberOne".ToLower());
                    break;
                case 2:
                    result = Localizator.Instance.Translate("NumberTwo".ToLower());
                    break;
                case 3:
                    result = Localizator.Instance.Translate("NumberThree".ToLower());
                    break;
                case 4:
                    result = Localizator.Instance.Translate("NumberFour".ToLower());
                    break;
                case 5:
                    result = Localizator.Instance.Translate("NumberFive".ToLower());
                    break;
                case 6:
                    result = Localizator.Instance.Translate("NumberSix".ToLower());
                    break;
                case 7:
                    result = Localizator.Instance.Translate("NumberSeven".ToLower());
                    break;
                case 8:
                    result = Localizator.Instance.Translate("NumberEight".ToLower());
                    break;
                case 9:
                    result = Localizator.Instance.Translate("NumberNine".ToLower());
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shared end point for success, failure and the close button. _result must be set before
        /// the call, because it picks both the sound and the analytics value.
        /// </summary>
        private void ClosePopup()
        {
            FMODWrapper.Instance.PlaySound(_result ? "GatePass" : "GateWrong");
            Close();

            AnalyticsConrtoller.Instance.LogParentalGatePassResult(_result);

            // Stops the same event name that PlayVoiceOver starts, so both must build it from the
            // current language in the same way.
            FMODWrapper.Instance.StopSound("ParentalGate_" + Localizator.Instance.GetCurrentLanguage());
        }

        private void PlayVoiceOver()
        {
            FMODWrapper.Instance.PlaySound("ParentalGate_" + Localizator.Instance.GetCurrentLanguage());
        }

        private IEnumerator PlayVoiceOverCoroutine()
        {
            yield return new WaitForSeconds(1f);
            PlayVoiceOver();
        }
    }
}
