// Stand-in for Unity's UnityEngine.CanvasGroup (engine not available here): blocks raycasts or interaction for the objects below it.
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
