/*
 * Animates a crayon button on the main menu. A click plays its animator trigger and a sound. After
 * 0.4 s, OnUpdate spins the menu list's current item one full turn around z over 1.3 s. When the
 * spin ends, Anim tilts that item along _rotationCurve for _animTime seconds. ButtonPulsar scaling
 * is switched off at the click and switched back on only at the end of Anim. The fields
 * isSpinning, angle, elapsedTime and _isActive carry state between the click, the per-frame update
 * and the coroutine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SyroLio.UI;
using BookPainter.UI.Managers;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class RedCrayon : MGComponent, IPointerClickHandler
	{
		[SerializeField] private Animator _animator;
		[SerializeField] private RuntimeAnimatorController _controllerWide;

		[SerializeField] private ParticleSystem _fireParticle;
		[SerializeField] private MenuListController _listController;
		[SerializeField] private AnimationCurve _rotationCurve;

		private ButtonPulsar buttonPulsar;

		private float _animTime = 1f;
		private float _rotationAngle = -20f;

		protected override void OnStart()
		{
			base.OnStart();
			buttonPulsar = GetComponent<ButtonPulsar>();

			// hack
			var wide = (float)Screen.width / (float)Screen.height > 1.5f;
			if(wide)
			{
				var animator = gameObject.GetComponent<Animator>();
				animator.runtimeAnimatorController = _controllerWide;
			}
			else
			{
				_controllerWide = null;
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			buttonPulsar.enableScaling = false;
			_animator.SetTrigger("Play");
			FMODWrapper.Instance.PlaySound("event:/SFX/map_red_crayon_rocket", false);

			angle = 0f;
			elapsedTime = 0f;
			Invoke("SetFlag", 0.4f);
		}

		private void SetFlag()
		{
			isSpinning = true;
		}

		private bool isSpinning = false;
		private float angle = 0f;

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (isSpinning)
			{
				elapsedTime += Time.deltaTime;
				// The angle grows linearly with elapsed time, so 0.65 s into a 1.3 s spin it is
				// 180 degrees.
				angle = 360f * (elapsedTime / spinTime);

				if (angle >= 360)
				{
					angle = 0;
					isSpinning = false;
					if (!_isActive)
					{
						StartCoroutine(Anim());
					}
				}

				var transform = _listController.CurrentController.transform;
				transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 180, angle);
			}
		}

		private bool _isActive;
		private float elapsedTime;
		private float spinTime = 1.3f;

		private System.Collections.IEnumerator Anim()
		{
			_isActive = true;

			float time = 0f;
			var toRotate = _listController.CurrentController.transform;
			var rotation = toRotate.rotation.eulerAngles;
			while (time <= _animTime)
			{
				time += Time.deltaTime;
				toRotate.rotation = Quaternion.Euler(rotation.x, rotation.y, _rotationAngle * _rotationCurve.Evaluate(time / _animTime));
				yield return null;
			}

			_isActive = false;
			yield return null;

			buttonPulsar.enableScaling = true;
		}
	}
}
