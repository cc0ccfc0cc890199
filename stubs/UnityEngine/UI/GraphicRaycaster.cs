// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (engine not available here): marks a canvas as raycast by the EventSystem stand-in, which raycasts every canvas anyway.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public partial class GraphicRaycaster : UIBehaviour
    {
    }
}
