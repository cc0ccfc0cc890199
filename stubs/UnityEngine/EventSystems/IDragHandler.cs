// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (engine not available here): receives the drag event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
