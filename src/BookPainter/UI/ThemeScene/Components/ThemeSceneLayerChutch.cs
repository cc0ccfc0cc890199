/*
 * Each frame, moves this object's local z by _zShift from its starting z while the attached
 * animation is playing, and puts it back to the starting z otherwise.
 */
using UnityEngine;
using SyroLio.Domain.Interfaces;
using SyroLio.Domain.Utils;
using SyroLio.UI;

namespace BookPainter.UI.ThemeScene.Components
{
	public class ThemeSceneLayerChutch : MGComponent
	{
		float _startZPosition;

		[SerializeField]
		private Animation _attachedAnimation;

		[SerializeField]
		private float _zShift;

		protected override void OnStart()
		{
			base.OnStart();
			// The starting z is taken only once, so other changes to z are overwritten on every
			// update.
			_startZPosition = transform.localPosition.z;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if(_attachedAnimation.isPlaying)
			{
				Vector3 position = transform.localPosition;
				position.z = _startZPosition + _zShift;
				transform.localPosition = position;
			}
			else
			{
				Vector3 position = transform.localPosition;
				position.z = _startZPosition;
				transform.localPosition = position;
			}
		}
	}
}
