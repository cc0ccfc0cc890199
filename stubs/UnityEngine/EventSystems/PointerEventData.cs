// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (engine not available here): the state of the one simulated finger.
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
    }
}
