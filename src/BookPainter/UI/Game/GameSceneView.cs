/*
 * Holds the inspector references for the game scene: paint area and canvas, tool panel, a
 * container for each tool type, effect objects, the OK button and the border image.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Game.Components;

namespace BookPainter.UI.Game
{
    public sealed class GameSceneView : MGComponent
    {
        /// <summary>
        /// GameInitState creates one Image per picture piece under this, and the press and effect
        /// commands run on its object.
        /// </summary>
        public RectTransform PaintArea;

        /// <summary>
        /// Its worldCamera becomes each tool's RenderCam and is where the screenshot command runs.
        /// </summary>
        public Canvas Canvas;

        public DrawToolPanelBehaviour DrawToolPanel;
        public ParticleSystem Effect;
        public GameObject PaintingPieceFinishedEffectSmall;
        public GameObject PaintingPieceFinishedEffectMedium;
        public GameObject PaintingPieceFinishedEffectLarge;
        public GameObject AnimationFinishedEffect;
        public GameObject AnimationMilestonePassedEffect;
        public GameObject RainOfStars;
        public Button OkButton;
        public Image BorderImage;
        /// <summary>
        /// Each list receives the tools of one type in InitToolPanel.
        /// </summary>
        public RectTransform PencilsList;
        public RectTransform PatternPencilsList;
        public RectTransform GrafytyList;
        public RectTransform BrushList;
        public RectTransform PurpurinaList;
        public RectTransform EreaserPlace;
        /// <summary>
        /// The rain of stars effect is placed at this marker's position.
        /// </summary>
        public Transform RainOfStarsPositionMarker;
    }
}
