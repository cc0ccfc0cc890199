// Stand-in for Unity's UnityEngine.Touch (engine not available here): one finger's state for a frame.
namespace UnityEngine
{
    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }
}
