// Stand-in for Unity's UnityEngine.UI.Mask (engine not available here): children outside its rect take no pointer events.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Mask : UIBehaviour
    {
    }
}
