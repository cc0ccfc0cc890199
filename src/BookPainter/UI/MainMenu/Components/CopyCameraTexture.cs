using UnityEngine;

namespace BookPainter.UI.MainMenu.Components
{
    /// <summary>Keeps a copy of a camera's picture (the layer the menu eraser reveals), taken again after SetDirty.</summary>
    public class CopyCameraTexture : MonoBehaviour
    {
        [SerializeField]
        private Camera _camera;

        private bool _isDirty = true;

        public Texture2D Texture { get; private set; }

        public void SetDirty()
        {
            _isDirty = true;
        }

        private void LateUpdate()
        {
            if (!_isDirty)
            {
                return;
            }
            _isDirty = false;
            if (Texture != null)
            {
                Destroy(Texture);
            }
            Texture = UnityUIUtil.TakeScreenshotFromCam(_camera, Vector2.one);
        }
    }
}
