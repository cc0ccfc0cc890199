// Stand-in for Unity's UnityEngine.UI.Image (engine not available here): a sprite shown over its rect (Camera.Render draws it).
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        // As Unity: the rect takes the sprite's pixel size, the anchors collapse onto anchorMin.
        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
