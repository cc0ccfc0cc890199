/*
 * Button for one Purpurina color. ExImage is set in the Inspector and shows the sprite name given
 * by PurpurinaController.
 */
using BookPainter.UI.Game.Components;
using SyroLio.Ads;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Game.Components
{
    public class PurpurinaView : DrawToolView
    {
        [SerializeField] private ExtendedImage _exImage;

        public ExtendedImage ExImage
        {
            get
            {
                return _exImage;
            }
        }
    }
}
