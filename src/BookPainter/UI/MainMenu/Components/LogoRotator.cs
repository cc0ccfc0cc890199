/*
 * On click, plays a touch sound and spins the target one full turn over one second. Clicks during
 * a spin are ignored until the tween completes and clears _isRotating.
 */
using BookPainter.UI.Managers;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
    public sealed class LogoRotator : MGComponent,  IPointerClickHandler
    {
        private const  string Sound = "event:/SFX/map_touch_logo";
        
        [SerializeField]
        private Transform _toRotate;
        
        private bool _isRotating;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_isRotating)
                return;
            _isRotating = true;
            MonoSingleton<FMODWrapper>.Instance.PlaySound(Sound, false);
            // FastBeyond360 makes -360 a full turn instead of no change.
            var t = _toRotate.DOLocalRotate(new Vector3(0, 0, -360), 1,RotateMode.FastBeyond360);
            t.OnComplete(()=> _isRotating = false);
        }
    }
}
