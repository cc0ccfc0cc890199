/*
 * Base for app states, giving each state access to the AppController singleton through Controller.
 */
#region

using SyroLio.Core;

#endregion

namespace BookPainter.States
{
	public abstract class AppState : StateCommand
	{
		protected AppState()
		{
		}

		public AppController Controller
		{
			// Resolves the singleton again on every access.
			get { return MonoSingleton<AppController>.Instance; }
		}
	}


}
