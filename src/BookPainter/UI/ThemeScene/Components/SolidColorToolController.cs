/*
 * A brush tool for solid colours: each brush colour becomes one square matrix of MaxRadius*2 per
 * side, built on first use.
 */
using BookPainter.FaaCore.Data;
using BookPainter.UI.Managers.Brush;
using UnityEngine;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public class SolidColorToolController : ThemeDrawToolController
  {
    public override void Calculate()
    {
      if(_isCalculated)
        return;

      // MaxRadius must already be set by Init, because FillColors sizes the matrices from it.
      _isCalculated = true;
      FillGradients();
      FillColors();
    }

    protected override void FillGradients()
    {
    }

    protected override void FillColors()
    {
      for(int i = 0; i < _brushColors.Count; i++)
      {
        _colors.Add(GenerateSolidColorMatrix(_brushColors[i], MaxRadius * 2));
      }
    }

    public override Color32[,] GetPixels(int startx, int starty, int radius)
    {
      if(!_isCalculated)
        Calculate();

      // Start position and radius are ignored: the full cached matrix for the selected colour is
      // returned, the same array on every call.
      return _colors[_currentToolIndex];
    }

    public override float[,] GetGradients(int radius)
    {
      return AppModel.Instance.GetGradientMatrix(radius);
    }

    public override int GetID()
    {
      return GetHashCode() + _currentToolIndex;
    }

    public override int MinDistance { get; protected set; }
  }
}
