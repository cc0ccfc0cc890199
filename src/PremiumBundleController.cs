/*
 * Drives the premium-pack button in the main menu. It shows the price once `PurchaseController`
 * reports its inventory, or a localised unlock text before that. It greys the button when the pack
 * cannot be bought. A click passes a chain of checks before running the buy command on the main
 * menu's state machine. Static helpers remove the shop entry from the carousel and from the saved
 * menu model, each finding the main menu through a scene object named `Controller`.
 */
using BookPainter;
using BookPainter.UI.MainMenu;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using SyroLio.UI;
using Scripts.BookPainter.UI.MainMenu.Commands;
using UnityEngine;
using UnityEngine.UI;

public class PremiumBundleController : MGComponent
{
  [SerializeField]
  private Button _button;

  [SerializeField]
  private Button _background;

  [SerializeField]
  private Text _premiumPackPricelabel;

  /// <summary>
  /// Set in `OnStart`, so `Instance` is null until this component has started.
  /// </summary>
  private static PremiumBundleController _instance;

  private OptionsAgeVerifyingPopup _agePopup;

  public static PremiumBundleController Instance
  {
    get { return _instance; }
  }

  protected override void OnStart()
  {
    _instance = this;
    base.OnStart();
    _button.onClick.AddListener(BuyPremiumPack);
    _background.onClick.AddListener(BuyPremiumPack);
    // Removed after the first notification and again in `OnDestroy`.
    PurchaseController.Instance.OnInventoryRecieved += OnInventoryRecieved;
    Refresh();
    UpdatePrice();
  }

  protected override void OnReleaseResources()
  {
    _button.onClick.RemoveListener(BuyPremiumPack);
    _background.onClick.RemoveListener(BuyPremiumPack);
    base.OnReleaseResources();
  }

  /// <summary>
  /// On resume (flag false), asks for purchases again if the inventory is still not loaded.
  /// </summary>
  private void OnApplicationPause(bool flag)
  {
    ProfilerUtils.Log("OnApplicationPause - " + flag);
    if (!flag)
    {
      if (!PurchaseController.Instance.inventoryLoaded)
      {
        PurchaseController.Instance.CheckPurchases();
      }
    }
  }

  /// <summary>
  /// Checks run in order: inventory loaded, purchases locked, pack still buyable, pack already
  /// owned and only restorable. Only when all pass does the buy command run. This method expects an
  /// object named `Controller` holding a `MainMenuController`.
  /// </summary>
  private void BuyPremiumPack()
  {
    var go = GameObject.Find("Controller");
    var controller = go.GetComponent<MainMenuController>();
	
	if(!PurchaseController.Instance.inventoryLoaded){
	  MessageBox.Show(1, MessageBox.NO_INTERNET);
	  return;
	}

    if (AppModel.Instance.PurchasesLocked)
    {
      UIManager.CreatePanel<PurchaseBlockPopup>(controller.View.HelperCanvas.gameObject);
      return;
    }

    if (!PurchaseController.Instance.CanBuyPremiumPack())
    {
      MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
      ProfilerUtils.Log("PremiumBundleController.BuyPremiumPack. Return");
      return;
    }

    if (PurchaseController.Instance.IsItemInPurchasesList("unlock_all_tools_themes_drawings"))
    {
      MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
      return;
    }

    controller.StateMachine.Execute<BuyPremiumPackFromMenuCommand>(controller.View.HelperCanvas.gameObject).AsyncToken.AddResponder(new Responder<StateCommand>(OnClose));
  }

  private void OnClose(StateCommand command)
  {
  }

  private static MainMenuController GetMainMenuController()
  {
    var controllerGO = GameObject.Find("Controller");
    if (controllerGO != null)
    {
      return controllerGO.GetComponent<MainMenuController>();
    }

    return null;
  }

  /// <summary>
  /// Does nothing when no main menu controller is found.
  /// </summary>
  public static void RemoveShopIcon(bool callSaveModel = true)
  {
    var controller = GetMainMenuController();
    if (controller != null)
    {
      controller.View.MenuListController.DeletePremiumPack(callSaveModel);
      controller.View.MenuItemsScrollController.SetIndicator();
    }
  }
  
  /// <summary>
  /// Copies the model array and drops `ShopItem` entries. It then moves the last model to the front
  /// and stores the result, so at least one other item must remain.
  /// </summary>
  public static void RemoveShopItemFromList()
  {
	
	var itemModels = new System.Collections.Generic.List<MenuItemModel>(AppModel.Instance.MainMenuItems);
    for (int i=0; i<itemModels.Count; i++)
		{
			if (itemModels[i].PrefabName == "ShopItem")
			{
              itemModels.RemoveAt(i);
            }
        }
	itemModels.Insert(0, itemModels[itemModels.Count - 1]);
    itemModels.RemoveAt(itemModels.Count - 1);
	
	AppModel.Instance.MainMenuItems = itemModels.ToArray();
    var controller = GetMainMenuController();
    if (controller != null)
    {
      controller.View.MenuItemsScrollController.SetIndicator();
    }
  }

  /// <summary>
  /// Only greys the button and never restores its material.
  /// </summary>
  public void Refresh()
  {
    if (!PurchaseController.Instance.CanBuyPremiumPack())
    {
      _button.GetComponent<Image>().material = AppConfig.GetGreyScaleMaterial();
    }
  }

  private void UpdatePrice()
  {
    var price = PurchaseController.Instance.GetPrice("unlock_all_tools_themes_drawings");
	// Until the inventory loads, the label shows the localised unlock text instead of a price.
	if (!PurchaseController.Instance.inventoryLoaded){
	  price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
	}
    _premiumPackPricelabel.text = price;
  }

  private void OnInventoryRecieved()
  {
    ProfilerUtils.Log("PremiumBundleController.OnInventoryRecieved");
    PurchaseController.Instance.OnInventoryRecieved -= OnInventoryRecieved;
    UpdatePrice();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    PurchaseController.Instance.OnInventoryRecieved -= OnInventoryRecieved;
  }
}
