using System;
using UnityEngine;

namespace BookPainter
{
    /// <summary>A piece of a theme map: in StreamingAssets until painted, then saved in Documents (IsSaved).</summary>
    [Serializable]
    public class ThemeImageData
    {
        public string Name;
        public string Path;
        public bool IsSaved;
        public Vector2 Position;
        public Color GroupColor;
    }
}
