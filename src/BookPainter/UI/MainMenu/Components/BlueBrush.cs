/*
 * Drives a draggable brush on the menu. While it is pressed, a kinematic body follows the touch,
 * and a looping brush sound plays while it moves. On release, physics takes over with the pointer
 * delta as its velocity. Once five seconds pass without a press, both bodies snap back to the
 * poses captured at start. An idle scale pulse repeats every two seconds and is cancelled during a
 * drag.
 */
using BookPainter.UI.Managers;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class BlueBrush : MGComponent, IPointerDownHandler, IPointerUpHandler
	{
		private const float ResetTime = 5f;

		[SerializeField]
		private Rigidbody2D _rigidbody;

		[SerializeField]
		private Rigidbody2D _conectedRb;

		[SerializeField]
		private MainMenuController _sceneController;

		private Vector3 _originalPosition;

		private Vector3 _conectedPosition;

		private Quaternion _originalRotation;

		private Quaternion _conectedRotation;

		/// <summary>
		/// -1 while no touch is held.
		/// </summary>
		private int _touchId = -1;

		private bool _isPressed;

		/// <summary>
		/// Seconds since release. Once it reaches ResetTime it is set to ResetTime + 1, so Reset
		/// runs again on every following idle frame.
		/// </summary>
		private float _timer;

		private Vector3 prevBrushPos;

		private bool isSoundPlaying;

		/// <summary>
		/// How long the touch has stayed still; once it passes 0.2 s the sound stops until the
		/// brush moves again.
		/// </summary>
		private float waitMoveTime;

		protected override void OnStart()
		{
			base.OnStart();
			_originalPosition = _rigidbody.transform.position;
			_originalRotation = _rigidbody.transform.rotation;
			_conectedPosition = _conectedRb.transform.position;
			_conectedRotation = _conectedRb.transform.rotation;
			InvokeRepeating("Bounce", 2f, 2f);
		}

		private void Update()
		{
			if (!_isPressed)
			{
				_timer += Time.deltaTime;
				if (_timer >= ResetTime)
				{
					_timer = ResetTime + 1;
					Reset();
				}

				if(isSoundPlaying)
				{
					ResetPlayingSound();
				}
			}
			else
			{
				_timer = 0f;
				// Converts the touch's screen position to world space through the helper camera,
				// and sets z to 0 to keep the brush on the 2D plane.
				Vector3 position = _sceneController.View.HelperCam.ScreenToWorldPoint(_sceneController.TouchController.GetTouchById(_touchId).position);
				position.z = 0f;
				_rigidbody.transform.position = position;
				if (prevBrushPos != position)
				{
					waitMoveTime = 0f;
					prevBrushPos = position;
					if (!isSoundPlaying)
					{
						isSoundPlaying = true;
						MonoSingleton<FMODWrapper>.Instance.PlaySound("event:/SFX/map_blue_brush", true);
						ProfilerUtils.Log("PLAY", 2);
					}
				}
				else
				{
					waitMoveTime += Time.deltaTime;
					if (isSoundPlaying && waitMoveTime > 0.2f)
					{
						ResetPlayingSound();
						waitMoveTime = 0f;
					}
				}
			}
		}

		private void ResetPlayingSound()
		{
			ProfilerUtils.Log("STOP", 2);
			MonoSingleton<FMODWrapper>.Instance.StopSound("event:/SFX/map_blue_brush");
			isSoundPlaying = false;
		}

		private void Bounce()
		{
			Tweener t = _rigidbody.transform.DOScale(1.1f, 0.2f);
			t.OnComplete(delegate
			{
				_rigidbody.transform.DOScale(1f, 0.2f);
			});
		}

		private void Reset()
		{
			// Making the body kinematic stops physics from moving it again after the snap back.
			_rigidbody.isKinematic = true;
			_rigidbody.transform.position = _originalPosition;
			_rigidbody.transform.rotation = _originalRotation;
			_conectedRb.transform.position = _conectedPosition;
			_conectedRb.transform.rotation = _conectedRotation;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			CancelInvoke("Bounce");
			_touchId = _sceneController.TouchController.LastID;
			_isPressed = true;
			_rigidbody.isKinematic = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			// The pulse resumes 5 s after release, then repeats every 2 s.
			InvokeRepeating("Bounce", 5f, 2f);
			_isPressed = false;
			_touchId = -1;
			_rigidbody.isKinematic = false;
			// This frame's pointer delta, in screen pixels, is used directly as the fling
			// velocity.
			_rigidbody.velocity = eventData.delta;
		}
	}
}
