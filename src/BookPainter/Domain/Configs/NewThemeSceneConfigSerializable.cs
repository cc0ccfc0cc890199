using UnityEngine;

namespace BookPainter.Domain.Configs
{
    /// <summary>The built asset of one theme (Resources/SerializableObject/&lt;ThemeName&gt;).</summary>
    public class NewThemeSceneConfigSerializable : ScriptableObject
    {
        public Theme Theme;
    }
}
