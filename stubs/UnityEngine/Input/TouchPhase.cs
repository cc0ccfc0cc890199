// Stand-in for Unity's UnityEngine.TouchPhase (engine not available here).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
