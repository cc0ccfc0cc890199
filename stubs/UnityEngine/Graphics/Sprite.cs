// Stand-in for Unity's UnityEngine.Sprite (engine not available here): a rectangle of a texture with a pivot.
namespace UnityEngine
{
    public partial class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;

        private Sprite()
        {
        }

        #region Create

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height
                    + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            // pixelsPerUnit is dropped here, whereas Unity keeps it on the sprite and sizes the
            // sprite's bounds by it.
            return new Sprite { _texture = texture, _rect = rect, _pivot = pivot };
        }

        #endregion

        public Texture2D texture => _texture;
        public Rect rect => _rect;
        public Rect textureRect => _rect;

        // In pixels from the rect's bottom-left corner (Unity).
        public Vector2 pivot => new Vector2(_pivot.x * _rect.width, _pivot.y * _rect.height);
    }
}
