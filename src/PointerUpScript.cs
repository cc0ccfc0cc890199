/*
 * Fires OnPointerUpCallback for a short tap that started on this element. A pointer-down arms it,
 * and Update then times the touch through TouchUtil. On touch end it calls back only if at most
 * 0.2 seconds passed since the touch began, then resets and disarms.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Прикреплен на элемент на котором хочется слушать PointerUp.
/// </summary>
public class PointerUpScript : MonoBehaviour, IPointerDownHandler {
    private const float CLICK_TIME = 0.2f;
    private bool _touchBegin;
    private float _time;
    private bool _onDown;
    public Action OnPointerUpCallback;

    public void OnPointerDown(PointerEventData eventData) {
        ProfilerUtils.Log("OnPointerDown");
        _onDown = true;
    }

    private void Update() {
        if (!_onDown) {
            return;
        }
        if (TouchUtil.IsTouchBegin) {
            _touchBegin = true;
        }
        if (_touchBegin) {
            _time += Time.deltaTime;
        }
        if (TouchUtil.IsTouchEnd) {
            if (_time <= CLICK_TIME) {
                if (OnPointerUpCallback != null) {
                    OnPointerUpCallback.Invoke();
                }
            }
            Reset();
            _onDown = false;
        }
    }

    private void Reset() {
        _touchBegin = false;
        _time = 0;
    }
}
