// Stand-in for Unity's UnityEngine.Camera (engine not available here): world == screen pixels; Render draws the UI Images into its target texture.
using System;
using UnityEngine.UI;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new Color(0f, 0f, 0f, 0f);

        // The first enabled camera tagged MainCamera, else the first enabled camera (hierarchy order).
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                    // If no enabled camera is tagged MainCamera, this falls back to the first
                    // enabled camera, while Unity returns null in that case.
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        #region Coordinates

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>
        /// Both conversions return the point unchanged, because world units are screen pixels here.
        /// Unity projects through the camera's view and projection, with z as the distance from the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always points along world forward from the camera's depth, ignoring the
            // camera's rotation and projection, which Unity takes into account.
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }

        #endregion

        #region Render

        // Clears the target to the background, then draws every active, enabled Image (hierarchy order) whose canvas's
        // worldCamera is this camera (all images when no canvas names this camera): sprite pixels stretched over the
        // image's world rect, tinted by its colour, alpha blended. The screen is scaled to the target's size.
        public void Render()
        {
            RenderTexture target = targetTexture;
            // Without a target texture nothing is drawn, unlike Unity, which then renders to the
            // screen.
            if (target == null)
            {
                return;
            }
            Color32 background = backgroundColor;
            for (int i = 0; i < target.Pixels.Length; i++)
            {
                target.Pixels[i] = background;
            }
            bool named = false;
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                named |= canvas.worldCamera == this;
            }
            var corners = new Vector3[4];
            foreach (Image image in FindObjectsOfType<Image>())
            {
                if (!image.isActiveAndEnabled || (named && (image.canvas == null || image.canvas.worldCamera != this)))
                {
                    continue;
                }
                image.rectTransform.GetWorldCorners(corners);
                float xMin = Math.Min(corners[0].x, corners[2].x);
                float yMin = Math.Min(corners[0].y, corners[2].y);
                var rect = new Rect(xMin, yMin, Math.Abs(corners[2].x - corners[0].x), Math.Abs(corners[2].y - corners[0].y));
                DrawImage(target, image.sprite, image.color, rect);
            }
        }

        private static void DrawImage(RenderTexture target, Sprite sprite, Color tint, Rect worldRect)
        {
            if (worldRect.width <= 0f || worldRect.height <= 0f || tint.a <= 0f)
            {
                return;
            }
            float scaleX = (float)target.width / Screen.width;
            float scaleY = (float)target.height / Screen.height;
            int x0 = Math.Max(0, (int)Math.Round(worldRect.xMin * scaleX));
            int x1 = Math.Min(target.width, (int)Math.Round(worldRect.xMax * scaleX));
            int y0 = Math.Max(0, (int)Math.Round(worldRect.yMin * scaleY));
            int y1 = Math.Min(target.height, (int)Math.Round(worldRect.yMax * scaleY));
            Texture2D texture = sprite != null ? sprite.texture : null;
            Rect source = sprite != null ? sprite.textureRect : default(Rect);
            bool bilinear = texture != null && texture.filterMode != FilterMode.Point;
            for (int y = y0; y < y1; y++)
            {
                float v = ((y + 0.5f) / scaleY - worldRect.yMin) / worldRect.height;
                for (int x = x0; x < x1; x++)
                {
                    Color src = tint;
                    if (texture != null)
                    {
                        float u = ((x + 0.5f) / scaleX - worldRect.xMin) / worldRect.width;
                        src *= texture.Sample(source.x + u * source.width, source.y + v * source.height, bilinear);
                    }
                    if (src.a <= 0f)
                    {
                        continue;
                    }
                    int index = y * target.width + x;
                    Color dst = target.Pixels[index];
                    float a = Mathf.Clamp01(src.a);
                    float outA = a + dst.a * (1f - a);
                    Color blended = outA <= 0f ? Color.clear : new Color(
                        (src.r * a + dst.r * dst.a * (1f - a)) / outA,
                        (src.g * a + dst.g * dst.a * (1f - a)) / outA,
                        (src.b * a + dst.b * dst.a * (1f - a)) / outA,
                        outA);
                    target.Pixels[index] = blended;
                }
            }
        }

        #endregion
    }
}
