/*
 * Lays out the main menu items as a horizontal carousel and slides them left or right. Slot 0 is
 * the leftmost entry of `_items`, and slot `ItemsFromLeft` is the active item. A move rotates the
 * list by one entry and tweens every item towards its new slot. `InitMenuItems` must run first
 * because it allocates `_items` and `_tweeners`. `InitLeftMenuItems` then fills the remaining
 * slots, and only after that can the move methods run, since they read every slot. Each move or
 * rearrange kills the tweens stored in `_tweeners` before starting new ones, so only one set of
 * tweens drives the positions at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BookPainter.UI.Managers;
using BookPainter.UI.MainMenu.Domain;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace BookPainter.UI.MainMenu.Components
{
  public sealed class MenuListController : MGComponent
  {
    /// <summary>
    /// FMOD event path for the sound played once at the start of the start animation.
    /// </summary>
    private const string ItemChangeSound = "event:/SFX/map_page_spin";

    /// <summary>
    /// The active item sits at z 2 and every other item at z -2, which keeps the active item apart
    /// in depth.
    /// </summary>
    private const int ActiveItemZPosition = 2;

    private const int ItemsZPosition = -2;

    /// <summary>
    /// Index in `_items` of the active slot. Slot i sits at x = spacing * (i - 3), so the active
    /// slot lands at x 0.
    /// </summary>
    public static readonly int ItemsFromLeft = 3;

    /// <summary>
    /// Raised after each move, after the left items are created, and after the shop item is
    /// deleted.
    /// </summary>
    public Action<MainMenuItemController> ActiveItemChanged;

    /// <summary>
    /// Raised once the first visible items exist, and after each move.
    /// </summary>
    public Action<MainMenuItemController> ChangeBgCallback;

    /// <summary>
    /// Horizontal distance in local units between neighbouring slots.
    /// </summary>
    [SerializeField]
    private float DistanceBetweenenuItems = 11f;

    [SerializeField]
    private float _activeIconYPos;

    [SerializeField]
    private float _iconsYPosition = 1.8f;

    /// <summary>
    /// Ordered by on-screen slot, leftmost first. There is one entry per model in
    /// `AppModel.Instance.MainMenuItems`.
    /// </summary>
    private List<MainMenuItemController> _items;

    /// <summary>
    /// Equals slot 0's x. With spacing 11 it is -33, and `MoveRight` snaps the wrapped item here.
    /// </summary>
    private float _firstXCoordinate;

    /// <summary>
    /// One step past the rightmost slot. With spacing 11 and 8 items it is 55, while slot 7 is at
    /// 44, so an item wrapped by `MoveLeft` slides in from the right.
    /// </summary>
    private float _lastXCoordinate;

    /// <summary>
    /// Duration of each slide tween. The start animation raises it to 0.7 and then restores 0.4.
    /// </summary>
    private float _transitionTime = 0.4f;

    private List<Tweener> _tweeners;

    /// <summary>
    /// Index in the model array of the model in slot 0, not in the active slot.
    /// </summary>
    public int CurrentItemIndex
    {
      get { return ArrayUtils.IndexOf(AppModel.Instance.MainMenuItems, _items[0].Model); }
    }

    public MainMenuItemController ActiveItem
    {
      get { return _items[ItemsFromLeft]; }
    }

    public List<MainMenuItemController> Items
    {
      get { return _items; }
    }

    public MainMenuItemController CurrentController
    {
      // Null until `InitMenuItems` has run.
      get
      {
        if (Items == null)
        {
          return null;
        }
        return Items[ItemsFromLeft];
      }
    }

    /// <summary>
    /// Wraps the page number, so page 9 with 8 items becomes 1. `StopAllCoroutines` ends every
    /// coroutine on this component, creation and start-animation ones included, not only an earlier
    /// page walk.
    /// </summary>
    public void GoToPage(int page)
    {
      page %= _items.Count;
      StopAllCoroutines();
      StartCoroutine(MoveToPage(page));
    }

    /// <summary>
    /// Steps one slot at a time. Example: from index 1 to page 4, the difference is 3, so there are
    /// two steps with waits and then a final step. A larger target moves left. An equal target
    /// skips the loop and moves nothing.
    /// </summary>
    private IEnumerator MoveToPage(int page)
    {
      // Stops any slide in progress. The next move clears the list.
      foreach (var tweener in _tweeners)
      {
        tweener.Pause();
        tweener.Kill();
      }

      var pageDiff = Mathf.Abs(page - CurrentItemIndex);
      var dirr = (float)page - CurrentItemIndex;
      for (int i = 0; i < pageDiff - 1; i++)
      {
        if (dirr > 0)
        {
          MoveLeft();
        }
        else
        {
          MoveRight();
        }
        // Waits 0.1 s less than a tween, so each step begins just before the previous slide ends.
        yield return new WaitForSeconds(_transitionTime - 0.1f);
      }
      if (dirr > 0)
      {
        MoveLeft();
      }
      else if (dirr < 0)
      {
        MoveRight();
      }
    }

    public void InitMenuItems(int startIndex, Action onAfterItemsCreated)
    {
      _items = new List<MainMenuItemController>();
      _tweeners = new List<Tweener>();
      // Example: with spacing 11 and 8 items, the first x is -33 and the last x is 55.
      _firstXCoordinate = DistanceBetweenenuItems * -ItemsFromLeft;
      _lastXCoordinate = DistanceBetweenenuItems * (AppModel.Instance.MainMenuItems.Length - ItemsFromLeft);
      StartCoroutine(CreateFirstVisibleItems(startIndex, onAfterItemsCreated));
    }

    public void InitLeftMenuItems(int startIndex, Action onCreated)
    {
      StartCoroutine(CreateLeftItems(startIndex, onCreated));
    }

    /// <summary>
    /// Fills `_items` with nulls first so slots can be assigned by index. It then creates slots 2
    /// to 4 (the active slot and its neighbours), one per frame, and advances the load bar for
    /// each. Slot i shows model (startIndex + i) % Length.
    /// </summary>
    private IEnumerator CreateFirstVisibleItems(int startIndex, Action onAfterItemsCreated)
    {
      ProfilerUtils.Log("CreateFirstVisibleItems");
      ProfilerUtils.Log("========================================================");
      var MainMenuItems = AppModel.Instance.MainMenuItems;
      for (var i = 0; i < MainMenuItems.Length; i++)
      {
        _items.Add(null);
      }
      for (var i = 2; i < 5; i++)
      {
        ProfilerUtils.Log("item index - " + i);
        var itemIndex = (startIndex + i) % MainMenuItems.Length;
        var itemsModel = MainMenuItems[itemIndex];
        ProfilerUtils.Log("item model - " + itemsModel.PrefabName);
        var menuItem = MainMenuItemController.Create(itemsModel);
        menuItem.transform.SetParent(transform, false);
        ProfilerUtils.Log("item created");
        SetItemPosisiton(menuItem, i);
        _items[i] = menuItem;
        ProfilerUtils.Log("IncreaseLoadBar");
        ScreenFaderController.Instance.IncreaseLoadBar();
        yield return new WaitForEndOfFrame();
        ProfilerUtils.Log("========================================================");
      }
      // The background follows the active item as soon as it exists.
      ActionUtils.SafeInvoke(ChangeBgCallback, _items[ItemsFromLeft]);
      yield return new WaitForEndOfFrame();
      // Invoked directly rather than through `SafeInvoke`, so this callback must not be null.
      onAfterItemsCreated();
    }

    /// <summary>
    /// Creates every slot that `CreateFirstVisibleItems` skipped, using the same model mapping,
    /// then reports the active item.
    /// </summary>
    private IEnumerator CreateLeftItems(int startIndex, Action onCreated)
    {
      ProfilerUtils.Log("MenuInitState | CreateLeftItems");
      var MainMenuItems = AppModel.Instance.MainMenuItems;
      for (var i = 0; i < MainMenuItems.Length; i++)
      {
        if (i >= 2 && i < 5)
        {
          continue;
        }
        var itemIndex = (startIndex + i) % MainMenuItems.Length;
        var itemsModel = MainMenuItems[itemIndex];
        ProfilerUtils.Log("item model - " + itemsModel.PrefabName);
        var menuItem = MainMenuItemController.Create(itemsModel);
        menuItem.transform.SetParent(transform, false);
        ProfilerUtils.Log("item created");
        SetItemPosisiton(menuItem, i);
        _items[i] = menuItem;
        ScreenFaderController.Instance.IncreaseLoadBar();
        yield return new WaitForEndOfFrame();
      }
      ActionUtils.SafeInvoke(ActiveItemChanged, _items[ItemsFromLeft]);
      ActionUtils.SafeInvoke(onCreated);
    }

    /// <summary>
    /// Places an item at once, with no tween. Slot `ItemsFromLeft` gets the active y and z, and the
    /// others get the icon row values.
    /// </summary>
    private void SetItemPosisiton(MainMenuItemController menuItem, int i)
    {
      var newPosition = new Vector3(DistanceBetweenenuItems * (i - ItemsFromLeft), 0,
          0);
      if (i == ItemsFromLeft)
      {
        newPosition.y = _activeIconYPos;
        newPosition.z = ActiveItemZPosition;
      }
      else
      {
        newPosition.y = _iconsYPosition;
        newPosition.z = ItemsZPosition;
      }
      menuItem.transform.localPosition = newPosition;
    }

    /// <summary>
    /// Destroys the first item whose prefab is `ShopItem`. If that item sat just left of the active
    /// slot, removing it shifts the old active item down to slot 2. Moving the last item to the
    /// front then puts it back in slot 3. After that, every slot is snapped into place.
    /// </summary>
    public void DeletePremiumPack(bool callSaveModel = true)
    {
      var oldFirstElementIsShopItem = _items[ItemsFromLeft - 1].Model.PrefabName == "ShopItem";

      foreach (var item in _items)
      {
        if (item.Model.PrefabName == "ShopItem")
        {
          Object.Destroy(item.gameObject);
          _items.Remove(item);
          // Leaving the loop right after `Remove` avoids iterating a list that has just changed,
          // which `foreach` does not allow.
          break;
        }
      }
      if (oldFirstElementIsShopItem)
      {
        _items.Insert(0, _items[_items.Count - 1]);
        _items.RemoveAt(_items.Count - 1);
      }
      for (int i = 0; i < _items.Count; i++)
      {
        SetItemPosisiton(_items[i], i);
      }
      // The move methods loop over the model array length, so that array must have the same length
      // as `_items` after this removal.
      ActionUtils.SafeInvoke(ActiveItemChanged, _items[ItemsFromLeft]);
      if (callSaveModel)
      {
        AppModel.Instance.Save();
      }
    }

    public void PlayStartAnimation()
    {
      StartCoroutine(AnimationCoroutine());
    }

    /// <summary>
    /// Turns off the EventSystem to block input, then rotates left once per item, which brings the
    /// list back to its starting order. Both y rows start 2 lower and rise by 2 / Count per step,
    /// which is 0.25 per step with 8 items. The wait between steps starts at 0.1 s and grows by
    /// 0.05 s up to 0.7 s.
    /// </summary>
    private IEnumerator AnimationCoroutine()
    {
      FMODWrapper.Instance.PlaySound (ItemChangeSound);
      var system = UnityEngine.EventSystems.EventSystem.current;
      system.enabled = false;
      var cicles = 1f;
      var startTransitionTime = 0.05f;
      var yPosDiff = 2f;
      _activeIconYPos -= yPosDiff;
      _iconsYPosition -= yPosDiff;
      _transitionTime = 0.7f;
      for (var j = 0; j < (_items.Count * cicles); j++)
      {
        startTransitionTime += 0.05f;
        if (startTransitionTime > _transitionTime)
        {
          startTransitionTime = _transitionTime;
        }
        _activeIconYPos += yPosDiff / (_items.Count * cicles);
        _iconsYPosition += yPosDiff / (_items.Count * cicles);
        MoveLeft();
        yield return new WaitForSeconds(startTransitionTime - 0.005f);
      }
      _transitionTime = 0.4f;
      system.enabled = true;
    }

    /// <summary>
    /// Kills running tweens and snaps the last item to `_lastXCoordinate`. It then tweens every
    /// item to the x, y and z of its slot, without rotating the list.
    /// </summary>
    public void ArrageItems()
    {
      foreach (var tweener in _tweeners)
      {
        tweener.Pause();
        tweener.Kill();
      }

      _tweeners.Clear();
      _items[_items.Count - 1].transform.localPosition = new Vector3(_lastXCoordinate, _iconsYPosition,
          ItemsZPosition);
      for (var i = 0; i < AppModel.Instance.MainMenuItems.Length; i++)
      {
        var position = _items[i].transform.localPosition;
        position.x = (DistanceBetweenenuItems) * (i - ItemsFromLeft);
        position.y = i == ItemsFromLeft ? _activeIconYPos : _iconsYPosition;
        position.z = i == ItemsFromLeft ? ActiveItemZPosition : ItemsZPosition;
        _tweeners.Add(_items[i].transform.DOLocalMove(position, _transitionTime).SetEase(Ease.Linear));
      }
    }

    /// <summary>
    /// Follows a drag by offsetting every slot by `distance` immediately, without tweens. The y
    /// value blends from the active row to the icon row by distance from the centre in slots.
    /// Example: spacing 11 and distance 5.5 put slot 3 at x 5.5, t 0.5, halfway between the rows.
    /// `Mathf.Lerp` clamps t to 1 beyond one slot.
    /// </summary>
    public void ShiftItems(float distance)
    {
      foreach (var tweener in _tweeners)
      {
        tweener.Pause();
        tweener.Kill();
      }

      _tweeners.Clear();
      for (var i = 0; i < _items.Count; i++)
      {
        var t = Mathf.Abs((DistanceBetweenenuItems) * (i - ItemsFromLeft) + distance) / DistanceBetweenenuItems;
        var position = _items[i].transform.localPosition;
        position.x = (DistanceBetweenenuItems) * (i - ItemsFromLeft) + distance;
        position.y = Mathf.Lerp(_activeIconYPos, _iconsYPosition, t);
        position.z = i == ItemsFromLeft ? ActiveItemZPosition : ItemsZPosition;
        _items[i].transform.localPosition = position;
      }
    }

    /// <summary>
    /// Rotates left: the slot 0 item moves to the end and jumps to `_lastXCoordinate`, and every
    /// item tweens one slot left. The slot 4 item becomes active.
    /// </summary>
    public void MoveLeft()
    {
      var firstElement = _items[0];
      _items.Add(firstElement);
      _items.RemoveAt(0);
      foreach (var tweener in _tweeners)
      {
        tweener.Pause();
        tweener.Kill();
      }

      _tweeners.Clear();

      _items[_items.Count - 1].transform.localPosition = new Vector3(_lastXCoordinate, _iconsYPosition,
          ItemsZPosition);

      for (var i = 0; i < AppModel.Instance.MainMenuItems.Length; i++)
      {
        // All three components are overwritten below, so starting from the world position leaves
        // the local tween target unaffected.
        var position = _items[i].transform.position;
        position.x = DistanceBetweenenuItems * (i - ItemsFromLeft);
        position.y = i == ItemsFromLeft ? _activeIconYPos : _iconsYPosition;
        position.z = i == ItemsFromLeft ? ActiveItemZPosition : ItemsZPosition;
        _tweeners.Add(_items[i].transform.DOLocalMove(position, _transitionTime).SetEase(Ease.Linear));
      }
      ActionUtils.SafeInvoke(ActiveItemChanged, _items[ItemsFromLeft]);
      ActionUtils.SafeInvoke(ChangeBgCallback, _items[ItemsFromLeft]);
    }

    /// <summary>
    /// Rotates right: the last item moves to slot 0 and jumps to `_firstXCoordinate`, and the slot
    /// 2 item becomes active.
    /// </summary>
    public void MoveRight()
    {
      var lastElement = _items[_items.Count - 1];
      for (var i = _items.Count - 1; i > 0; i--)
      {
        _items[i] = _items[i - 1];
      }
      _items[0] = lastElement;
      foreach (var tweener in _tweeners)
      {
        tweener.Pause();
        tweener.Kill();
      }

      _tweeners.Clear();

      _items[0].transform.localPosition = new Vector3(_firstXCoordinate, _iconsYPosition, ItemsZPosition);

      for (var i = 0; i < AppModel.Instance.MainMenuItems.Length; i++)
      {
        var position = _items[i].transform.localPosition;
        position.x = (DistanceBetweenenuItems) * (i - ItemsFromLeft);
        position.y = i == ItemsFromLeft ? _activeIconYPos : _iconsYPosition;
        position.z = i == ItemsFromLeft ? ActiveItemZPosition : ItemsZPosition;
        _tweeners.Add(_items[i].transform.DOLocalMove(position, _transitionTime).SetEase(Ease.Linear));
      }
      ActionUtils.SafeInvoke(ActiveItemChanged, _items[ItemsFromLeft]);
      ActionUtils.SafeInvoke(ChangeBgCallback, _items[ItemsFromLeft]);
    }
  }
}
