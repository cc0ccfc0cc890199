// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler (engine not available here): receives the end drag event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
