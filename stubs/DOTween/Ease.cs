// Stand-in for DOTween's DG.Tweening.Ease (plug-in not available here): the eases the game names, plus the default OutQuad.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic
    }
}
