/*
 * Runs a loading-screen curtain. FadeOut activates the overlay, hides the farmer and grows a chain
 * of drop images one after another, then slides and fades in the cloud and shows the progress bar
 * before calling its callback. FadeIn raises the farmer, and half a second after it arrives the
 * drops shrink again in sequence; the cloud then returns to its saved position and the overlay
 * deactivates before its callback runs. OnPieceLoaded drives the progress bar and percentage in
 * between. The drop chain shares _dropIndex, showTime and the lists built in FadeOut, so FadeOut
 * has to run before FadeIn's hide sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class ScreenFaderObject : MGComponent
	{
		private const float MOVE_TIME = 0.5f;

		[SerializeField] private GameObject progressBar;

		[SerializeField] private Image bar;
		[SerializeField] private Text percent;

		[SerializeField] private RectTransform cloud;
        [SerializeField] private RectTransform cloudTitle;
        [SerializeField] private RectTransform farmer;

		[SerializeField] private FarmerAnimationScript farmerScript;

		[SerializeField] private Transform _drops;

		[SerializeField] Text _logText;
		[SerializeField] ScrollRect _scrollRect;
		/// <summary>
		/// These are static copies set in Awake, so the static LogToConsole writes into the log
		/// text and scroll view of the instance that awoke last.
		/// </summary>
		private static Text logger;
		private static ScrollRect scrollRect;

		System.Action showCallback;
		System.Action hideCallback;

		Vector2 cloudInitPos;
		private int _piecesTotal;
		private int _piecesLoaded;

		float barX;
		/// <summary>
		/// -1 marks the bar width as not yet read, and SetInitBarWidth replaces it with the bar's
		/// laid-out width.
		/// </summary>
		private float barWidth = -1f;
		private bool wasInitPositionSaved;

		private int farmerHideY = -575;
		private int farmerShowY = -303;
		private float farmerXPos;

		private Transform[] _dropsTransforms;
		private List<Image> images;
		private int _dropIndex;

		public static void LogToConsole(string msg)
		{
			// Appends only while the log object is active in the hierarchy; otherwise the message
			// is dropped.
			if(logger != null && logger.gameObject != null && logger.gameObject.activeInHierarchy)
			{
				logger.text += "\n" + msg;
				scrollRect.verticalScrollbar.value = 0;
			}
		}

		private void Awake()
		{
			logger = _logText;
			scrollRect = _scrollRect;
		}

		public void FadeIn(Action callback = null)
		{
			hideCallback = callback;

			var farmerTween = DOTween.To(() => farmer.anchoredPosition, x => farmer.anchoredPosition = x, new Vector2(farmer.anchoredPosition.x, farmerShowY), MOVE_TIME);
			farmerScript.PlayAnimation();
			farmerTween.OnComplete(OnFarmerShown);
		}

		public void FadeOut(Action callback = null)
		{
			farmerXPos = farmer.anchoredPosition.x;
			farmer.anchoredPosition = new Vector2(farmerXPos, farmerHideY);

			images = new List<Image>();
			// GetComponentsInChildren includes _drops itself at index 0, so the loop starts at 1
			// and images is one shorter, with images[i - 1] belonging to transform i.
			_dropsTransforms = _drops.GetComponentsInChildren<Transform>();

			for (int i = 1; i < _dropsTransforms.Length; i++)
			{
				var image = _dropsTransforms[i].GetComponent<Image>();
				var _col = image.color;
				_col.a = 0;
				image.color = _col;
				images.Add(image);

				_dropsTransforms[i].localScale = new Vector3(0, 0, 1);
			}

			// The cloud position and full bar width are captured only on the first call and before
			// the bar is zeroed below, so later calls keep the original layout.
			if (!wasInitPositionSaved)
			{
                cloudInitPos = GetInitPosition(cloud);
                SetInitBarWidth();
                wasInitPositionSaved = true;
			}
            bar.rectTransform.sizeDelta = new Vector2(0, bar.rectTransform.sizeDelta.y);

			SetLoadedText(0);
			SetVisible(true);

			StartCoroutine(Show(callback));
		}

		float showTime = 0f;

		/// <summary>
		/// Starts the fade of the next drop and advances _dropIndex. ShowDrop calls back here after
		/// its delay, so drops animate one by one, 0.1 s apart when showing and 0.05 s apart when
		/// hiding. Once every drop is handled, the index resets; the show path then closes the
		/// curtains and the hide path lowers the farmer.
		/// </summary>
		private void ShowNewDrop(bool needShow)
		{
			if (_dropIndex < _dropsTransforms.Length - 1)
			{
				var delay = needShow ? 0.1f : 0.05f;
				showTime = needShow ? 0.2f : 0.1f;
				StartCoroutine(ShowDrop(delay, _dropsTransforms[_dropIndex + 1], images[_dropIndex], needShow));
				_dropIndex++;

				// While hiding, the cloud starts returning after the fifth drop, and its tween
				// completion deactivates the overlay and runs the hide callback.
				if (!needShow && _dropIndex == 5)
				{
					var t = DOTween.To(() => cloud.anchoredPosition, x => cloud.anchoredPosition = x, cloudInitPos, MOVE_TIME);
					t.OnComplete(OnAfterHide);
					progressBar.SetActive(false);
				}
			}
			else
			{
				_dropIndex = 0;

				if (needShow)
				{
					OnCurtainsClosed();
				}

				if (!needShow)
				{
					StartCoroutine(Hide());
				}
			}
		}

		private IEnumerator ShowDrop(float delay, Transform tr, Image image, bool needShow)
		{
			yield return new WaitForSeconds(delay);

			var scale = needShow ? new Vector3(1f, 1f, 1f) : new Vector3(0, 0, 1);
			tr.DOScale(scale, showTime).SetEase(Ease.Linear);

			var _col = image.color;
			_col.a = needShow ? 1f : 0f;
			image.DOColor(_col, showTime).SetEase(Ease.Linear);

			ShowNewDrop(needShow);
		}

		private IEnumerator Show(Action callback = null)
		{
			showCallback = callback;

			yield return new WaitForEndOfFrame();

			SetAlphaToZero(cloud.gameObject);
            SetAlphaToZero(cloudTitle.gameObject);

			_dropIndex = 0;
			ShowNewDrop(true);
		}

		private void OnFarmerShown()
		{
			Invoke("HideDrops", 0.5f);
		}

		private void HideDrops()
		{
			_dropIndex = 0;
			ShowNewDrop(false);
		}

		private IEnumerator Hide(Action callback = null)
		{
			yield return new WaitForEndOfFrame();

			DOTween.To(() => farmer.anchoredPosition, x => farmer.anchoredPosition = x,
							   new Vector2(farmerXPos, farmerHideY), MOVE_TIME);
		}

		private void OnAfterHide()
		{
			SetVisible(false);
			ActionUtils.SafeInvoke(hideCallback);
		}

		private void SetAlphaToZero(GameObject _gameObject)
		{
			var _image = _gameObject.GetComponent<Image>();
			var _col = _image.color;
			_col.a = 0;
			_image.color = _col;
		}

		private void CreateTweenAlpha(RectTransform _gameObject, float time)
		{
			var _image = _gameObject.GetComponent<Image>();
			var _col = _image.color;
			Color _cl = new Color(_col.r, _col.g, _col.b, 1);
			_image.DOColor(_cl, time);
		}

		private void OnCurtainsClosed()
		{
			Resources.UnloadUnusedAssets();
			// The target y is -h/2 + 0.27h, which is -0.23 of the cloud height, so a 1000-unit
			// cloud ends at y = -230.
			var t = DOTween.To(() => cloud.anchoredPosition, x => cloud.anchoredPosition = x,
							   new Vector2(cloud.anchoredPosition.x, -cloud.sizeDelta.y / 2 + cloud.sizeDelta.y * 0.27f),
							   MOVE_TIME);

			t.OnComplete(ShowProgress);

            CreateTweenAlpha(cloud, MOVE_TIME);
            CreateTweenAlpha(cloudTitle, MOVE_TIME);
		}

		private void ShowProgress()
		{
			progressBar.SetActive(true);
			ActionUtils.SafeInvoke(showCallback);
		}

		Vector2 GetInitPosition(RectTransform rect)
		{
			return new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y);
		}

		public void SetLoadingPiecesCount(int pieces)
		{
			_piecesTotal = pieces;
			_piecesLoaded = 0;
		}

		/// <summary>
		/// Widens the bar from its saved left edge. With a 400-wide bar centred at x 0, barX is
		/// -200, and 1 of 4 pieces gives a width of 100 centred at -150, shown as 25%.
		/// </summary>
		public void OnPieceLoaded()
		{
			_piecesLoaded++;
			if (barWidth == -1f)
			{
				SetInitBarWidth();
			}

			var width = ((float)_piecesLoaded / (float)_piecesTotal) * barWidth;
			if (width > barWidth)
			{
				width = barWidth;
			}
			Vector2 _size = new Vector2(width, bar.rectTransform.sizeDelta.y);
			Vector2 _pos = new Vector2(barX + width / 2, bar.rectTransform.anchoredPosition.y);
			bar.rectTransform.sizeDelta = _size;
			bar.rectTransform.anchoredPosition = _pos;

			int percents = (int)(((float)_piecesLoaded / (float)_piecesTotal) * 100);
			SetLoadedText(percents);

			ProfilerUtils.Log("OnPieceLoaded - " + _piecesLoaded + " | " + _piecesTotal + " = " + percents + "%", 1);
		}

		private void SetLoadedText(int percents)
		{
			// Clamps values above 100, so extra OnPieceLoaded calls show at most 100%.
			if (percents > 100)
			{
				percents = 100;
				ProfilerUtils.Log("PERSENT - " + percents, 2);
			}

			percent.text = percents + "%";
		}

		private void SetInitBarWidth()
		{
			barWidth = bar.rectTransform.sizeDelta.x;
			barX = bar.rectTransform.anchoredPosition.x - barWidth / 2;
		}

		public void SetVisible(bool visible)
		{
			gameObject.SetActive(visible);
            return;
		}
	}
}
