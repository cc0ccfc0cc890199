// Stand-in for Unity's UnityEngine.UI.Text (engine not available here): the string a label shows (listed by the player's tree).
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }
}
