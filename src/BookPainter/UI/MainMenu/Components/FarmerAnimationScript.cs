using UnityEngine;

namespace BookPainter.UI.MainMenu.Components
{
    /// <summary>The farmer on the loading curtain: plays his animation when the curtain comes in.</summary>
    [RequireComponent(typeof(Animation))]
    public class FarmerAnimationScript : MonoBehaviour
    {
        public void PlayAnimation()
        {
            GetComponent<Animation>().Play();
        }
    }
}
