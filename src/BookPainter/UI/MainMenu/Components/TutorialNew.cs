/*
 * Shows an onboarding overlay whose screens sit side by side and are scrolled by moving their
 * container. Swipes, background taps, toggles and Next move between screens; Skip, Ok or moving
 * past the last screen close it. FinishTutorial stores the completion flag in PlayerPrefs, raises
 * TutorialClosed and shrinks the circle mask, whose tween then destroys the object. Every button
 * handler and swipe clears _canClickAndSwipe, and it is set again when the scroll tween ends or
 * 0.2 s after an empty click, so a background tap that comes with another input does not advance a
 * second step.
 */
using BookPainter.UI.ThemeScene;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
	public class TutorialNew : MGComponent
	{
		private static readonly string TutorialShownKey = "TutorialShown";

		[SerializeField]
		private RectTransform _background;

		[SerializeField]
		private UICircle _uiCircle;

		[SerializeField]
		private GameObject[] _toggles;

		[SerializeField]
		private UnityEngine.UI.Button _buttonNext;

		[SerializeField]
		private UnityEngine.UI.Button _buttonSkip;

		[SerializeField]
		private UnityEngine.UI.Button _buttonOk;

		[SerializeField]
		private Transform _screensContainer;

		[SerializeField]
		private List<Transform> _screens;

		[SerializeField]
		private GameObject _optionsButton;
		
		[SerializeField]
		private GameObject _storeButton;

		[SerializeField]
		private Text _tutorLastStepText;

		[SerializeField]
		private PointerUpScript _backgroundRect;

		public static bool CanTutorialBeShown()
		{
			return !WasTutorialCompleted();
		}

		public static void ClearTutorialCompletedFlag()
		{
		}

		public static bool WasTutorialCompleted()
		{
			return PlayerPrefs.HasKey(TutorialShownKey) && PlayerPrefs.GetInt(TutorialShownKey) == 1;
		}

		public Action TutorialClosed;

		public Action TutorialShown;

		private int _step = 0;

		private int _prevStep = 0;

		private float _screenSize;

		private bool _wasPremiumPriceReplaced;

		protected override void OnStart()
		{
			base.OnStart();

			InitSteps();
			ScaleBackground();
			UpdateButtons();

			if (TutorialShown != null)
			{
				TutorialShown();
			}

			_backgroundRect.OnPointerUpCallback += OnBackgroundClick;
		}

		private bool shouldDetectSwipe = true;
		private bool _canClickAndSwipe = true;
		private Vector2 _lastTouch;

		private void Update()
		{
			if (!shouldDetectSwipe)
			{
				return;
			}

			// A horizontal move of more than 10% of the screen width counts as a swipe. On a
			// 1080-wide screen the finger must travel over 108 px: leftward for the next screen,
			// rightward for the previous one.
			if (TouchUtil.IsTouchBegin)
			{
				_lastTouch = TouchUtil.GetTouchPosition();
			}
			else if (TouchUtil.IsTouchEnd)
			{
				var _curTouch = TouchUtil.GetTouchPosition();
				if (_curTouch.x < _lastTouch.x - Screen.width * 0.1f)
				{
					_canClickAndSwipe = false;
					OnSwipe(1);
				}
				else if (_curTouch.x > _lastTouch.x + Screen.width * 0.1f)
				{
					_canClickAndSwipe = false;
					OnSwipe(-1);
				}
			}
		}

		public void OnNextClick()
		{
			_canClickAndSwipe = false;
			ChangeStep(1);
		}

		public void OnSkipClick()
		{
			_canClickAndSwipe = false;
			AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", "Skipped");
			FinishTutorial();
		}

		public void OnOkClick()
		{
			AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", "Finished");
			_canClickAndSwipe = false;
			FinishTutorial();
		}

		public void OnToggleClick(int index)
		{
			_canClickAndSwipe = false;
			// Converts the toggle index to a relative step, so from step 0, toggle 2 gives
			// ChangeStep(2). On the last screen its own toggle gives 0 and so does not finish the
			// tutorial.
			ChangeStep(index - _step);
		}

		private void SetToggle(int index)
		{
			for (int i = 0; i < 3; i++)
			{
				_toggles[i].SetActive(false);
			}

			_toggles[index].SetActive(true);
		}

		public void OnEmptyButtonClick()
		{
			_canClickAndSwipe = false;
			Invoke("SetCanClickAndSwipe", 0.2f);
		}

		public void OnBackgroundClick()
		{
			if (_canClickAndSwipe)
			{
				OnSwipe(1);
			}
		}

		private void SetCanClickAndSwipe()
		{
			_canClickAndSwipe = true;
		}

		private void FinishTutorial()
		{
			shouldDetectSwipe = false;
			UnscaleBackground();

			PlayerPrefs.SetInt(TutorialShownKey, 1);

			if (TutorialClosed != null)
			{
				TutorialClosed();
			}
		}
		
		private void OnBackgroundUnscaled()
		{
			if (gameObject != null)
			{
				Destroy(gameObject);
			}
		}

		private void ScaleBackground()
		{
			// SetTarget ties the tween to the circle. sizeFactor grows to 1 here, and
			// FinishTutorial's shrink to 0 ends by destroying the overlay.
			DOTween.To(() => _uiCircle.sizeFactor, x => _uiCircle.sizeFactor = x, 1f, 0.7f).SetEase(Ease.InCubic).SetTarget(_uiCircle);
		}

		private void UnscaleBackground()
		{
			DOTween.To(() => _uiCircle.sizeFactor, x => _uiCircle.sizeFactor = x, 0, 0.7f).OnComplete(() => OnBackgroundUnscaled()).SetEase(Ease.InCubic).SetTarget(_uiCircle);
		}

		private void InitSteps()
		{
			// Places the second and third screens one and two parent widths to the right, matching
			// the -width * step offset that ChangeStep moves the container to.
			_screenSize = transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta.x;
			_screens[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(_screenSize, 0);
			_screens[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(_screenSize + _screenSize, 0);
		}

		private void OnSwipe(int direction)
		{
			ChangeStep(direction);
		}

		private void ChangeStep(int step)
		{
			// Going forward from the last screen finishes the tutorial instead of moving. Other
			// steps are clamped to the valid range, so from step 1 a step of -3 lands on 0.
			if (_step == _screens.Count - 1 && step == 1)
			{
				_canClickAndSwipe = false;
				AnalyticsConrtoller.Instance.LogEvent("TutorialScreenOpened", "Finished");
				FinishTutorial();
				return;
			}

			_prevStep = _step;
			_step+= step;
			if (_step < 0)
			{
				_step = 0;
			}
			if (_step > _screens.Count - 1)
			{
				_step = _screens.Count - 1;
			}

			// Kills the running move without completing it, so the new tween starts from where the
			// container is now.
			_screensContainer.DOKill(false);
			_screensContainer.DOLocalMoveX(-_screenSize * _step, 0.3f).SetEase(Ease.InOutQuad).OnComplete(OnSwipeEnd);

			SetToggle(_step);
			UpdateButtons();

			// The first arrival at screen 2 replaces every '$' in its text with the store price,
			// or with a fixed fallback when the inventory is not loaded. The flag keeps the text
			// from being replaced twice.
			if (!_wasPremiumPriceReplaced && _step == 2)
			{
				_wasPremiumPriceReplaced = true;

				var price = MonoSingleton<PurchaseController>.Instance.GetPrice("unlock_all_tools_themes_drawings");
				if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
				{
					price = "$5.99";
				}

				_tutorLastStepText.text = _tutorLastStepText.text.Replace("$", price);
			}
		}

		private void OnSwipeEnd()
		{
			_canClickAndSwipe = true;
		}

		private void UpdateButtons()
		{
			int lastStep = _screens.Count - 1;
			_buttonSkip.gameObject.SetActive(_step < lastStep);
			_buttonOk.gameObject.SetActive(_step == lastStep);
			_buttonNext.gameObject.SetActive(_step < lastStep);

			// Screen 2 swaps the options button for the store button.
			_optionsButton.SetActive(_step != 2);
			_storeButton.SetActive(_step == 2);
		}
	}
}
