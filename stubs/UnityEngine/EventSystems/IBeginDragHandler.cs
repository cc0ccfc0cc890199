// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler (engine not available here): receives the begin drag event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
