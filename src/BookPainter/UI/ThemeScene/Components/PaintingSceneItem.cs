/*
 * Displays one painting scene thumbnail and reports clicks with the scene name. Each applied model
 * first frees the previous sprite and texture. A first-use scene then gets a border image from
 * streaming assets, drawn in black with the check mark hidden. A used scene loads its saved image
 * from documents storage, with the check mark shown.
 */
using System;
using BookPainter.FaaCore.Data;
using BookPainter.States;
using BookPainter.UI.Managers;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Data;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public sealed class PaintingSceneItem : MGComponentWithModel<PaintingSceneItemModel>, IPointerClickHandler
  {
    [SerializeField]
    private Image _sceneImage;
    [SerializeField]
    private Image _checkedImage;
    [SerializeField]
    private RectTransform _containerTransform;
    
    private bool _isFirstUse;
    private Texture2D _iconTexture;
    private Sprite _iconSprite;

    public event Action<string> PaintingSceneItemClick;

    public void SetSize(Vector2 size)
    {
      _containerTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
      _containerTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    protected override void OnApplyModel(PaintingSceneItemModel model)
    {
      base.OnApplyModel(model);

      if (_iconSprite != null)
      {
        // _isFirstUse still describes the previous model at this point, so it tells whether the
        // old texture came from the streaming-assets path.
        if(_isFirstUse)
          Resources.UnloadAsset(_iconSprite.texture);
        Destroy(_iconTexture);
        Destroy(_iconSprite);
      }
      

        
      if (model == null) 
        return;
      
      _checkedImage.gameObject.SetActive(!model.IsFirstUse);
      // Remembered so that the next model change and OnReleaseResources know which path loaded the
      // texture.
      _isFirstUse = model.IsFirstUse;
      if (model.IsFirstUse)
      {
        SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, "BorderImages/" + model.SceneName + ".png", FilterMode.Bilinear, out _iconTexture);
        // On low-level devices the texture is scaled to half its width and height, for example
        // 512x512 to 256x256.
        if (PatchManager.isLowLevelDevice)
        {
          TextureScaler.Bilinear(_iconTexture,
            _iconTexture.width / 2,
            _iconTexture.height / 2);
        }
        _sceneImage.sprite = _iconSprite = UnityUIUtil.CreateSprite(_iconTexture);
        _sceneImage.color = Color.black;
      }
      else
        LoadIconTexture(model);
    }

    public void UnlodTexture()
    {
      // Only the texture is destroyed here; the sprite stays until the next model is applied.
      Destroy(_iconTexture);
      _iconTexture = null;
    }

    protected override void OnReleaseResources()
    {
      base.OnReleaseResources();
      if(_isFirstUse)
        Resources.UnloadAsset(_iconTexture);

      Destroy(_iconTexture);
      _iconTexture = null;
    }

    private void LoadIconTexture(PaintingSceneItemModel model)
    {
      SaveTexturesCommand.LoadTexture(StorageType.Documents, model.ImageUrl, FilterMode.Bilinear, out _iconTexture);
      if (PatchManager.isLowLevelDevice)
      {
        TextureScaler.Bilinear(_iconTexture,
          _iconTexture.width / 2,
          _iconTexture.height / 2);
      }
      // The sprite covers the whole texture, with its pivot at the centre and 100 pixels per unit.
      _iconSprite = Sprite.Create(_iconTexture, new Rect(0, 0, _iconTexture.width, _iconTexture.height), Vector2.one * .5f, 100f);
      _sceneImage.sprite = _iconSprite;
    }

    protected override void OnModelChanged(PaintingSceneItemModel model)
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ActionUtils.SafeInvoke(PaintingSceneItemClick, Model.SceneName);
    }
  }
}
