/*
 * Makes a tool answer a click with an animation and a burst of rain particles under
 * `_particleHolder`. A 7-second cooldown matches the particle object's lifetime. When it ends, the
 * tool's local position and rotation are restored to where they were at the click, undoing any
 * movement from the animation.
 */
using System.Collections;
using BookPainter.UI.Managers;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BookPainter.UI.MainMenu.Components
{
  public sealed class PurpurinaTool : MGComponent, IPointerClickHandler
  {
    [SerializeField]
    private GameObject _rainPrefab;

    [SerializeField]
    private Transform _particleHolder;

    [SerializeField]
    private Animator _animator;

    private Vector3 _startPosition;
    private Quaternion _startRotation;

    private bool _isActive;

    private void Rain()
    {
      _isActive = true;
      _animator.SetTrigger("Play");
      var go = Instantiate(_rainPrefab, Vector3.zero, Quaternion.identity) as GameObject;
      go.transform.SetParent(_particleHolder, false);
      go.transform.localScale = Vector3.one;
      go.transform.localPosition = new Vector3(0, 5, 0);
      // Destroyed after 7 seconds, the same time `Renew` waits before clearing `_isActive`.
      Destroy(go, 7);

      StartCoroutine(Renew());
    }

    private IEnumerator Renew()
    {
      yield return new WaitForSeconds(7);
      _isActive = false;
      transform.localPosition = _startPosition;
      transform.localRotation = _startRotation;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // Clicks during the cooldown are ignored and do not restart the effect.
      if (_isActive)
        return;
      FMODWrapper.Instance.PlaySound("event:/SFX/map_orange_crayon_flies");
      // Stored before `Rain` triggers the animation, so `Renew` can put the tool back.
      _startPosition = transform.localPosition;
      _startRotation = transform.localRotation;
      Rain();
    }
  }
}
