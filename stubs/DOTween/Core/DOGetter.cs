// Stand-in for DOTween's DG.Tweening.Core.DOGetter<T> (plug-in not available here): reads the value a tween drives.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
