/*
 * On click, plays an airbrush sound, slides the menu list down out of view and shows the logo
 * animation. After the clip's length plus two seconds, the list re-enters from above to its old
 * local position and the logo is hidden. _isActive ignores further clicks until two seconds after
 * that.
 */
using BookPainter.UI.Managers;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class Graffiti : MGComponent, IPointerClickHandler
	{
		private const float ItemsStartYPosition = -0.9f;

		private const float ItemsHideYPosition = -10f;

		[SerializeField]
		private MenuListController _itemsList;

		[SerializeField]
		private Canvas _buttonsCanvas;

		[SerializeField]
		private Camera _itemsCam;

        [SerializeField]
		private Transform[] _itemHolder;

        [SerializeField]
        private Animation _logoAnim;

		private const float _buttonYDiff = 0.8f;

		private const float _labelYDiff = 2.8f;

		private bool _isActive;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!_isActive)
			{
                StartCoroutine(FallDown());
			}
		}


        private IEnumerator FallDown()
		{
			_isActive = true;
            MonoSingleton<FMODWrapper>.Instance.PlaySound("event:/SFX/map_airbrush", false);

			// Saved before the tween so the list can return to this exact spot.
			Vector3 startPos = _itemsList.transform.localPosition;
			_itemsList.transform.DOLocalMoveY(-600f, 0.5f);

            _logoAnim.gameObject.SetActive(true);

            _logoAnim.Play();
            
			yield return new WaitForSeconds(_logoAnim.clip.length + 2);

			// Jumps to y 600 so that the following tween slides the list down into place.
			_itemsList.transform.localPosition = new Vector3(0f, 600f);
			_itemsList.transform.DOLocalMove(startPos, 0.5f);
            _logoAnim.gameObject.SetActive(false);

			yield return new WaitForSeconds(2);
            _isActive = false;
		}
	}
}
