/*
 * On press, scales the target up to _scaleFactor over 0.1 s and, when that tween completes, back
 * to _defaultScale. Release does nothing, so the full pulse plays even on a short tap.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTrigger : MGComponent, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	[SerializeField]
	private Transform _scaledTransform;

	[SerializeField]
	private float _scaleFactor = 1.1f;

	[SerializeField]
	private float _defaultScale = 1f;


	private float _pulsationTime = 0.1f;

	public void OnPointerDown(PointerEventData eventData)
	{
		Tweener t = _scaledTransform.DOScale(_scaleFactor, _pulsationTime);
		t.OnComplete(ScaleDown);
	}

	private void ScaleDown()
	{
		_scaledTransform.DOScale(_defaultScale, _pulsationTime);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}
}
