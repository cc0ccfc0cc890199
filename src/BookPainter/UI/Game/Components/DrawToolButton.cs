using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Game.Components
{
    /// <summary>A tool-set button of the painting scene's tool panel: reports the press with itself.</summary>
    [RequireComponent(typeof(Image))]
    public sealed class DrawToolButton : MGComponent, IPointerDownHandler
    {
        public event Action<DrawToolButton> onPointerDownEvent;

        public void OnPointerDown(PointerEventData eventData)
        {
            ActionUtils.SafeInvoke(onPointerDownEvent, this);
        }
    }
}
