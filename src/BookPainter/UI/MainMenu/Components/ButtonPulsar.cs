/*
 * Starting two seconds after start and repeating every two seconds, scales the target up to
 * _scaleFactor and back to 1, each over _pulsationTime; no pulse plays while enableScaling is
 * false.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class ButtonPulsar : MGComponent
	{
		[SerializeField]
		private Transform _scaledTransform;

		[SerializeField]
		private float _pulsationTime = 0.2f;

		[SerializeField]
		private float _scaleFactor = 1.1f;

        public bool enableScaling = true;

		protected override void OnStart()
		{
			base.OnStart();
			InvokeRepeating("ScaleUp", 2f, 2f);
		}

		private void ScaleUp()
		{
            if(enableScaling)
		    {
		        Tweener t = _scaledTransform.DOScale(_scaleFactor, _pulsationTime);
		        t.OnComplete(ScaleDown);
            }
		}

		private void ScaleDown()
		{
			_scaledTransform.DOScale(1f, _pulsationTime);
		}
	}
}
