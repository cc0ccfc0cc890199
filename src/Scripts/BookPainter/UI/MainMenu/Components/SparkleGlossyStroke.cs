/*
 * Replays an animator trigger and a particle system on a timer, first after _startDelay seconds
 * and then every _delay seconds, until OnReleaseResources cancels the repeating call.
 */
using SyroLio.UI;
using UnityEngine;

namespace Scripts.BookPainter.UI.MainMenu.Components
{
	public sealed class SparkleGlossyStroke : MGComponent 
	{
		[SerializeField]
		private float _startDelay;

		[SerializeField]
		private float _delay;

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private ParticleSystem _particle;
		
		protected override void OnStart()
		{
			base.OnStart();

			InvokeRepeating("Play", _startDelay, _delay);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			
			CancelInvoke("Play");
		}

		private void Play()
		{
			_animator.SetTrigger("Play");
			_particle.Play();
		}
	}
}
