// Stand-in for DOTween's DG.Tweening.Core.DOSetter<T> (plug-in not available here): writes the value a tween drives.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
