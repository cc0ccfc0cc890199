// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler (engine not available here): receives the click event from the EventSystem.
namespace UnityEngine.EventSystems
{
    public partial interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
