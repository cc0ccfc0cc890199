/*
 * Opens the store from a button click through the scene's state machine, or shows a
 * purchase-blocked popup when purchases are locked. SceneController must be assigned before a
 * click.
 */
using UnityEngine;
using SyroLio.UI;
using SyroLio.Core;
using UnityEngine.UI;
using BookPainter.UI.Popups;
using Scripts.BookPainter.UI.MainMenu.Commands;

namespace BookPainter.UI.MainMenu.Components
{
	public sealed class StoreButton : MGComponent 
	{
		[SerializeField]
		private bool _canBeLocked;

		[SerializeField]
		private Button _button;

		public MainMenuController SceneController;

		private AgeVerifyingPopup _agePopup;
		private Store _store;

		private bool commandExecuted;

		protected override void OnStart()
		{
			base.OnStart();

			_button.onClick.AddListener(ShowStore);
		}

		protected override void OnReleaseResources()
		{
			_button.onClick.RemoveListener(ShowStore);
			base.OnReleaseResources();
		}

		private void ShowStore()
		{
			if (AppModel.Instance.PurchasesLocked)
			{
				UIManager.CreatePanel<PurchaseBlockPopup>(SceneController.View.HelperCanvas.gameObject);
				return;
			}
			
			// Ignores clicks while a store command is running. OnClose clears the flag when the
			// command's async token responds, so a second click cannot start another store command
			// meanwhile.
			if (commandExecuted)
			{
				return;
			}

			commandExecuted = true;

			SceneController.StateMachine.Execute<ShowStorePopupCommand>(SceneController)
			               .AsyncToken.AddResponder(new Responder<StateCommand>(OnClose));
		}

		private void OnClose(StateCommand command)
		{
			commandExecuted = false;
		}
	}

}
