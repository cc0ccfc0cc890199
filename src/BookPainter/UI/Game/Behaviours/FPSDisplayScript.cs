/*
 * Counts frames in each window of roughly one second of game time and draws the last completed
 * count as an on-screen label.
 */
namespace BookPainter.UI.Game.Behaviours
{
	using UnityEngine;

	public class FPSDisplayScript : MonoBehaviour
	{
		private float timeA;
		public int fps;
		public int lastFPS;
		public GUIStyle textStyle;

		// Use this for initialization
		void Start()
		{
			this.timeA = Time.time;
			UnityEngine.Object.DontDestroyOnLoad(this);
		}

		// Update is called once per frame
		private void Update()
		{
			if ((Time.time - this.timeA) <= 1f)
			{
				this.fps++;
			}
			else
			{
				// Adds one for the frame that closes the window, e.g. 59 counted frames report 60.
				this.lastFPS = this.fps + 1;
				this.timeA = Time.time;
				this.fps = 0;
			}
		}

		private void OnGUI()
		{
			GUI.Label(new Rect(450f, 5f, 30f, 30f), "" + lastFPS, textStyle);
		}
	}
}
