// Stand-in for Unity's UnityEngine.Canvas (engine not available here): a screen-sized canvas with its camera and sorting order.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        // Later-sorted root canvases are on top for UI raycasts.
        public int sortingOrder { get; set; }

        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas canvas = t.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        root = canvas;
                    }
                }
                return root;
            }
        }
    }
}
