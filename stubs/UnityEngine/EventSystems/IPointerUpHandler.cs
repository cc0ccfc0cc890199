// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler (engine not available here): receives the pointer up event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
