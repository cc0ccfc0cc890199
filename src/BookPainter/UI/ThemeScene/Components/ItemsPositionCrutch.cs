/*
 * Moves a tracked transform in step with its scale. When the scale changes, the position is
 * interpolated between its start and start plus PosDelta, by how far the x scale has gone from its
 * start value toward 1.1 times it.
 */
using SyroLio.UI;
using UnityEngine;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public sealed class ItemsPositionCrutch : MGComponent
  {
    [SerializeField]
    private Transform _trackedTransform;
    public Vector3 PosDelta;

    private Vector3 _startPos;
    private Vector3 _endPos;
    private Vector3 _startScale;
    private Vector3 _endScale;

    private Vector3 _prevScale;

    protected override void OnStart()
    {
      _startScale = _trackedTransform.localScale;
      _endScale = _startScale * 1.1f;
      _startPos = _trackedTransform.localPosition;
      _endPos = _startPos + PosDelta;

      _prevScale = _startScale;
    }

    private void Update()
    {
      if(_trackedTransform.localScale != _prevScale)
      {
        _endPos = _startPos + PosDelta;
        
        Debug.Log((_prevScale.x - _startScale.x) / (_endScale.x - _startScale.x));
        // Example: start scale 1, end scale 1.1 and current scale 1.05 give t = 0.5, so the
        // transform sits halfway to the end position; Vector3.Lerp clamps t to 0..1.
        _trackedTransform.localPosition = Vector3.Lerp(_startPos, _endPos, (_trackedTransform.localScale.x - _startScale.x) / (_endScale.x - _startScale.x));

        _prevScale = _trackedTransform.localScale;
      }
    }
  }
}
