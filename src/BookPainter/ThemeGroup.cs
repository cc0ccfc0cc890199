using System;
using UnityEngine;

namespace BookPainter
{
    /// <summary>Pieces of a theme map painted with one palette (solid colours or patterns) and one sound.</summary>
    [Serializable]
    public class ThemeGroup
    {
        public string GroupName;
        public BrushStyle BrushStyle;
        public Color32[] BrushColors;
        public string[] BrushPatterns;
        public int MinBrushRadius;
        public int MaxBrushRadius;
        public string Sound;
        public ThemeImageData[] GroupSprites;
    }
}
