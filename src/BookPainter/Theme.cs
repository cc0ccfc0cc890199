using System;
using BookPainter.Domain.Configs;

namespace BookPainter
{
    /// <summary>One theme map: its menu items, colouring groups, border strips, start scroll and music.</summary>
    [Serializable]
    public class Theme
    {
        public string ThemeName;
        public ThemeSceneMenuItem[] ThemeMenuItems;
        public ThemeGroup[] ThemeGroups;
        public string[] Borders;
        public float StartPosition;
        public string SoundEventName;
    }
}
