// Stand-in for DOTween's DG.Tweening.TweenCallback (plug-in not available here): the callback type of OnComplete.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
