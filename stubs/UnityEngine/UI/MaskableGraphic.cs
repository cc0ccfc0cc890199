// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (engine not available here): base of Image, Text and the game's own graphics.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
