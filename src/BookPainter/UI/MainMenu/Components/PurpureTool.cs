/*
 * Lets the player poke a tool to wobble the active menu item. Each press starts a wobble unless
 * one is running. Holding the press for `_maxPressingTime` seconds spins the item four full turns.
 * `OnUpdate` accumulates the hold time while the pointer is down and resets it once released.
 */
using BookPainter.UI.Managers;
using SyroLio.Core;
using SyroLio.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace BookPainter.UI.MainMenu.Components
{
  public sealed class PurpureTool : MGComponent, IPointerDownHandler, IPointerUpHandler
  {
    private const string ShakeSound = "event:/SFX/map_blue_crayon_shake";

    private const string RotateSound = "event:/SFX/map_page_spin";

    [SerializeField]
    private MenuListController _listController;

    [SerializeField]
    private AnimationCurve _rotationCurve;

    [SerializeField]
    private float _animTime;

    private bool _isActive;

    private bool _isPressed;

    private float _pressingTime;

    /// <summary>
    /// Z angle in degrees reached when the curve evaluates to 1.
    /// </summary>
    private float _rotationAngle = -20;

    /// <summary>
    /// Seconds a press must last before the spin starts.
    /// </summary>
    private float _maxPressingTime = 1;

    public void OnPointerDown(PointerEventData eventData)
    {
      // `_isActive` keeps wobbles from overlapping, but the shake sound plays on every press.
      if (!_isActive)
      {
        StartCoroutine(Anim());
      }

      FMODWrapper.Instance.PlaySound(ShakeSound);

      _isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      _isPressed = false;
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      if (_isPressed)
      {
        _pressingTime += Time.deltaTime;
      }
      else
      {
        _pressingTime = 0;
      }

      // Clearing `_isPressed` resets the timer on the next frame, so each spin needs a new press.
      if (_pressingTime >= _maxPressingTime)
      {
        var t = _listController.CurrentController.transform;
        var oldRot = t.rotation.eulerAngles;

        FMODWrapper.Instance.PlaySound(RotateSound);

        // Rotates to 1440 degrees on z over 1 second. `FastBeyond360` makes it turn four times
        // rather than take the shortest path.
        t.DORotate(new Vector3(oldRot.x, oldRot.y, 360 * 4), 1, RotateMode.FastBeyond360);
        _isPressed = false;
      }
    }

    private IEnumerator Anim()
    {
      _isActive = true;
      var time = 0f;
      var toRotate = _listController.CurrentController.transform;
      var rotation = toRotate.rotation.eulerAngles;
      while (time <= _animTime)
      {
        time += Time.deltaTime;
        // Sets an absolute z angle from the curve at normalised time, keeping the x and y captured
        // when the wobble began.
        toRotate.rotation = Quaternion.Euler(
                rotation.x,
                rotation.y,
                _rotationAngle * _rotationCurve.Evaluate(time / _animTime));
        yield return null;
      }
      _isActive = false;
      yield return null;
    }
  }
}
