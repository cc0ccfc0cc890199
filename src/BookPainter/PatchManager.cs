using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter
{
    /// <summary>Low-memory handling: halves textures on small devices and frees the theme's border textures before a painting opens.</summary>
    public class PatchManager : MonoSingleton<PatchManager>
    {
        private const int LOW_MEMORY_MB = 1024;

        public static bool isLowLevelDevice = SystemInfo.systemMemorySize > 0 && SystemInfo.systemMemorySize < LOW_MEMORY_MB;

        private readonly List<Sprite> _spritesToUnload = new List<Sprite>();

        public static PatchManager instance
        {
            get { return Instance; }
        }

        public void AddTextureToUnload(Sprite sprite)
        {
            _spritesToUnload.Add(sprite);
        }

        /// <summary>Destroys the registered sprites and their textures, and empties the model's border cache that held them.</summary>
        public void UnloadTextures()
        {
            foreach (Sprite sprite in _spritesToUnload)
            {
                if (sprite != null)
                {
                    Destroy(sprite.texture);
                    Destroy(sprite);
                }
            }
            _spritesToUnload.Clear();
            if (AppModel.Instance != null)
            {
                AppModel.Instance.ThemeBorderImages.Clear();
            }
        }
    }
}
