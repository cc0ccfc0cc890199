// Stand-in for DOTween's DG.Tweening.RotateMode (plug-in not available here): shortest way or the literal angles.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
