/*
 * A scrollbar that reports the end of a drag: after the base pointer-up handling it invokes the
 * DragEnd action for subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
    public class ExtendedScrollBar : Scrollbar
    {
        public Action DragEnd;
        
        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            ActionUtils.SafeInvoke(DragEnd);
        }
    }
}
