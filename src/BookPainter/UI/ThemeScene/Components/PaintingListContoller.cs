/*
 * Shows a horizontal, pooled list of painting scenes for one theme and reports which one the
 * player picks. ShowList sizes the content, creates any missing item views, binds models and
 * subscribes to their clicks; HideList unbinds every pooled item and unsubscribes from it. A pick
 * is delayed, saved in AppModel together with the scroll position, and announced through
 * SceneSelected. HideList follows a second later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public class PaintingListContoller : MGComponentWithModel<ThemeSceneMenuItemModel> 
  {
    [SerializeField]
    private RectTransform _thisRectTransform;
    [SerializeField]
    private ExtendedImage _bgImage;
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private RectTransform _contentHolder;
    [SerializeField]
    private ScrollRect _scroll;
    
    private List<PaintingSceneItem> _items = new List<PaintingSceneItem>();

    public static readonly Vector2 ItemSize = new Vector2(400, 400);
    public const float HorizontalPadding = 150;

    public event Action<string> SceneSelected;
    public event Action<string> ListHiden;
    private string _sceneName;

    protected override void OnStart()
    {
      base.OnStart();

      _closeButton.onClick.AddListener(HideList);
    }

    protected override void OnReleaseResources()
    {
      base.OnReleaseResources();
    }

    protected override void OnApplyModel(ThemeSceneMenuItemModel model)
    {
      // A null model is ignored and never passed to the base.
      if (model == null)
        return;


      base.OnApplyModel(model);
    }

    public void ShowList()
    {
      // The background comes from the first main menu item whose ThemeSceneName matches the
      // model's theme name; First throws if none matches.
      _bgImage.SetSprite(AppModel.Instance.MainMenuItems.First(x => x.ThemeSceneName.Equals(Model.ThemeName)).Info.BgName);
      // The width for n scenes is 400*(n+0.5)+150*n; for 3 scenes that is 1400+450 = 1850.
      _contentHolder.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ItemSize.x * ((float) Model.PaintingScenes.Length + .5f) + HorizontalPadding * Model.PaintingScenes.Length);
      FillItemsArray();
      SetupItemsArray();
      gameObject.SetActive(true);
      // The list is activated before the scroll is reset, so it opens at its left end.
      SetPosition(0);
    }

    private void FillItemsArray()
    {
      if (Model.PaintingScenes.Length > _items.Count)
      {
        var delta = Model.PaintingScenes.Length - _items.Count;
        for (var i = 0; i <= delta; i++)
        {
          var item = PrefabFactory.CreateInstance<PaintingSceneItem>();
          item.transform.SetParent(_contentHolder, false);
          item.SetSize(ItemSize);
          _items.Add(item);
        }
      }
    }

    private void SetupItemsArray()
    {
      for (var i = 0; i < _items.Count; i++)
      {
        if (i < Model.PaintingScenes.Length)
        {
          _items[i].Model = Model.PaintingScenes[i];
          // Items start one item width in and step by 550: x = 400 + 550*i, so item 2 sits at
          // 1500.
          _items[i].transform.localPosition = new Vector2(ItemSize.x * i + HorizontalPadding * i + ItemSize.x, 0);
          // Handlers added here on each ShowList are removed in HideList, so the two calls must
          // stay paired or one click is reported more than once.
          _items[i].PaintingSceneItemClick += OnSceneSelected;
          _items[i].gameObject.SetActive(true);
        }
        else
        {
          _items[i].Model = null;
          _items[i].gameObject.SetActive(false);
        }
      }
    }

    public void SetPosition(float pos)
    {
      _scroll.horizontalNormalizedPosition = pos;
    }

    public void HideList()
    {
      foreach(var item in _items)
      {
        item.PaintingSceneItemClick -= OnSceneSelected;

        item.Model = null;
        item.UnlodTexture();
      }

      gameObject.SetActive(false);

      ActionUtils.SafeInvoke(ListHiden, Model.Info.AttachedAnimation);
    }

    private void OnSceneSelected(string sceneName)
    {
      _sceneName = sceneName;
      // Invoke finds the method by its name, so renaming OnSelectedDelay or HideList silently
      // breaks the delayed calls.
      Invoke("OnSelectedDelay", .1f);
    }

    private void OnSelectedDelay()
    {
      AppModel.Instance.LastPaintingScene = _sceneName;
      AppModel.Instance.PaintingScenesScrollPosition = _scroll.horizontalNormalizedPosition;
      ActionUtils.SafeInvoke(SceneSelected, _sceneName);
      Invoke("HideList", 1f);
    }

    protected override void OnModelChanged(ThemeSceneMenuItemModel model)
    {

    }
  }
}
