/*
 * Asks for a star rating. Each star image carries an ExtendedButton, and a click lights that star
 * and every star before it. After half a second the zero-based index goes to a follow-up popup and
 * this popup closes: low ratings lead to an email request, higher ones to a store-rating prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Core;
using SyroLio.UI.Atlas;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Components;

namespace BookPainter.UI.Popups
{
	public class RateAppPopup : PopUpWindowController
	{
		[SerializeField] private Button _closeButton;
		[SerializeField] private List<ExtendedImage> _stars;
		
		private List<ExtendedButton> _starButtons;

		protected override void OnStart()
		{
			base.OnStart();
			
            _closeButton.onClick.AddListener(Close);

			// Buttons are kept in the same order as _stars, so one index addresses both lists.
			_starButtons = new List<ExtendedButton>(_stars.Count);
			foreach (var star in _stars)
			{
				var button = star.GetComponent<ExtendedButton>();
				button.PointerClick.AddListener(OnStarClick);
				_starButtons.Add(button);
			}
		}

		protected override void Unsubscribe()
		{
            base.Unsubscribe();
            
			_closeButton.onClick.RemoveAllListeners();

			foreach (var button in _starButtons)
			{
				button.PointerClick.RemoveListener(OnStarClick);
			}
		}

		private void OnStarClick(PointerEventData data)
		{
			// Matches the pressed object against the buttons; clicking the fourth star gives index
			// 3, which lights stars 0 to 3.
			var index = _starButtons.FindIndex(b => b.gameObject == data.pointerPress);

			for (var i = 0; i <= index; i++)
			{
				_stars[i].SetSprite("StarOn");
			}
            
            StartCoroutine(OnRated(index));
		}

        private IEnumerator OnRated(int rating)
        {
            yield return new WaitForSeconds(.5f);
            // Index 0 to 2 (one to three stars) opens the email request; index 3 or higher opens
            // the store prompt.
            if (rating < 3)
            {
                UIManager.CreatePanel<EmailSendRequestPopup>(transform.parent.gameObject, rating);
            }
            else
            {
            	UIManager.CreatePanel<RateOnStorePopup>(transform.parent.gameObject, rating);
            }
            
            Close();
        }

	}
}
