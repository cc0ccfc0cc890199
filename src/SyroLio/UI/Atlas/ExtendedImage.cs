/*
 * Sets an Image's sprite by name, trying the Atlas subfolder of Resources, then the Resources
 * root, and otherwise a placeholder. Placeholders are 4x4 white sprites cached per name in a
 * static dictionary shared by every ExtendedImage, so repeated misses reuse one sprite. Textures
 * and materials can also be applied directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI.Atlas
{
    /// <summary>
    /// Image whose sprite is picked by name from the UI atlas (Resources/Atlas/&lt;name&gt;, else Resources/&lt;name&gt;);
    /// a name with no art gets a blank sprite of that name.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ExtendedImage : MonoBehaviour
    {
        private const string AtlasFolder = "Atlas/";
        /// <summary>
        /// Shared by all instances for the life of the process and keyed by the requested sprite
        /// name.
        /// </summary>
        private static readonly Dictionary<string, Sprite> _blankSprites = new Dictionary<string, Sprite>();
        private Image _image;

        public Image Image
        {
            get
            {
                // Unity null test: a destroyed or unset cached Image is fetched again, and one is
                // added if the GameObject has none.
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                    if (_image == null)
                    {
                        _image = gameObject.AddComponent<Image>();
                    }
                }
                return _image;
            }
        }

        public void SetSprite(string spriteName)
        {
            Image.sprite = FindSprite(spriteName);
        }

        public void SetSpriteTex(Texture2D texture)
        {
            // Each call makes a new sprite that covers the whole texture with a centre pivot and
            // takes the texture's name.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = texture.name;
            Image.sprite = sprite;
        }

        public void SetSpriteMat(string spriteName, Material material)
        {
            SetSprite(spriteName);
            Image.material = material;
        }

        private static Sprite FindSprite(string spriteName)
        {
            var sprite = Resources.Load<Sprite>(AtlasFolder + spriteName);
            if (sprite == null)
            {
                sprite = Resources.Load<Sprite>(spriteName);
            }
            if (sprite != null)
            {
                return sprite;
            }
            Sprite blank;
            // An entry whose sprite has since been destroyed fails the Unity null test and is
            // rebuilt.
            if (!_blankSprites.TryGetValue(spriteName, out blank) || blank == null)
            {
                var texture = new Texture2D(4, 4);
                // 16 entries, one per pixel of the 4x4 texture.
                var pixels = new Color[16];
                for (var i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = Color.white;
                }
                texture.SetPixels(pixels);
                // Apply uploads the pixel changes so the texture shows them.
                texture.Apply();
                texture.name = spriteName;
                blank = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                // Example: SetSprite("star") with no art in either folder gives a white sprite
                // named star, which later calls with that name reuse.
                blank.name = spriteName;
                _blankSprites[spriteName] = blank;
            }
            return blank;
        }
    }
}
