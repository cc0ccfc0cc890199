// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (engine not available here): receives the pointer down event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
