using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
    /// <summary>The tutorial's round spotlight: its size factor (0..1, tweened) scales the circle, so a change redraws it.</summary>
    public class UICircle : MaskableGraphic
    {
        [SerializeField]
        private float _sizeFactor;

        public float sizeFactor
        {
            get { return _sizeFactor; }
            set
            {
                _sizeFactor = value;
                SetVerticesDirty();
            }
        }
    }
}
