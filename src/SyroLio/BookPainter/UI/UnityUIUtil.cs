/*
 * Static helpers for building UI images and sprites, zeroing RectTransform pivots and anchors, and
 * rendering a camera into a readable texture. TakeScreenshotFromCam temporarily redirects the
 * camera and the active render texture and then restores both. The caller is left holding only the
 * returned Texture2D and destroys it itself, as CopyCameraTexture does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI
{
    /// <summary>
    /// UI helpers: images, full-texture sprites, zero pivot/anchors, scaled native size, camera screenshots.
    /// </summary>
    public static class UnityUIUtil
    {
        #region Images
        public static Image CreateImage(Transform parent, string name)
        {
            var imageObject = new GameObject(name);
            // Adding the RectTransform first replaces the plain Transform, so the object is a UI
            // element before it is parented. Passing false keeps its local layout instead of its
            // world position.
            imageObject.AddComponent<RectTransform>();
            imageObject.transform.SetParent(parent, false);
            return imageObject.AddComponent<Image>();
        }

        public static Sprite CreateSprite(Texture2D texture)
        {
            return CreateSprite(texture, new Vector2(0.5f, 0.5f));
        }

        public static Sprite CreateSprite(Texture2D texture, Vector2 pivot)
        {
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot);
            sprite.name = texture.name;
            return sprite;
        }

        public static void SetMultipliedNativeSize(Image image, float multiplier)
        {
            // Native size is set first and then scaled: a 200x100 sprite with multiplier 0.5 ends
            // at 100x50.
            image.SetNativeSize();
            image.rectTransform.sizeDelta = image.rectTransform.sizeDelta * multiplier;
        }
        #endregion

        #region RectTransform
        public static void SetZeroPivot(this RectTransform rect)
        {
            rect.pivot = Vector2.zero;
        }

        public static void SetZeroAnchors(this RectTransform rect)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.zero;
        }
        #endregion

        #region Screenshot
        public static Texture2D TakeScreenshotFromCam(Camera camera, Vector2 coeff)
        {
            // coeff scales the camera's pixel size: a 1920x1080 camera with (0.5, 0.5) renders
            // 960x540, and Vector2.one keeps the full size.
            var width = Mathf.RoundToInt(camera.pixelWidth * coeff.x);
            var height = Mathf.RoundToInt(camera.pixelHeight * coeff.y);
            var renderTexture = new RenderTexture(width, height, 24);
            var previousTarget = camera.targetTexture;
            var previousActive = RenderTexture.active;
            camera.targetTexture = renderTexture;
            // The camera renders once into the temporary texture, which must be the active one for
            // ReadPixels to copy from it.
            camera.Render();
            RenderTexture.active = renderTexture;
            var screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenshot.Apply();
            // Both targets are restored so the camera draws to its previous target again and
            // nothing still points at the render texture destroyed next.
            camera.targetTexture = previousTarget;
            RenderTexture.active = previousActive;
            Object.Destroy(renderTexture);
            return screenshot;
        }
        #endregion
    }
}
