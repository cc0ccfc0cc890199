// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler (engine not available here): base of the handler interfaces.
namespace UnityEngine.EventSystems
{
    public partial interface IEventSystemHandler
    {
    }
}
