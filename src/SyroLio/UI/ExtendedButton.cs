using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SyroLio.UI
{
    /// <summary>
    /// Button that also reports each click with its pointer data.
    /// </summary>
    public class ExtendedButton : Button
    {
        [Serializable]
        public class PointerClickEvent : UnityEvent<PointerEventData>
        {
        }

        public PointerClickEvent PointerClick = new PointerClickEvent();

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            PointerClick.Invoke(eventData);
        }
    }
}
