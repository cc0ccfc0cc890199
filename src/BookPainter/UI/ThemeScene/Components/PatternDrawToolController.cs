/*
 * A brush tool that paints tiled patterns. Each pattern texture is turned once into a colour
 * matrix, and each brush dab copies a square block from the selected pattern, wrapping at its
 * edges.
 */
using BookPainter.FaaCore.Data;
using BookPainter.UI.Managers.Brush;
using UnityEngine;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public class PatternDrawToolController : ThemeDrawToolController
  {
    public override void Calculate()
    {
      if(_isCalculated)
        return;

      _isCalculated = true;
      FillGradients();
      FillColors();
    }

    protected override void FillGradients()
    {
    }

    protected override void FillColors()
    {
      for(int i = 0; i < _brushPatterns.Count; i++)
      {
        _colors.Add(GenerateColorMatrixFromTexture(_brushPatterns[i]));
      }
    }

    public override Color32[,] GetPixels(int startx, int starty, int radius)
    {
      if(!_isCalculated)
        Calculate();

      // The block is 2*radius on each side. x and y wrap with %, so with width 64, startx 60 and
      // radius 4 the columns read are 60 to 63, then 0 to 3.
      int doubleRadius = radius * 2;
      var colors = _colors[_currentToolIndex];
      var pixels = new Color32[doubleRadius, doubleRadius];
      var width = _brushPatterns[_currentToolIndex].width;
      var height = _brushPatterns[_currentToolIndex].height;

      for(int i = 0, x = startx; i < doubleRadius; i++, x++)
      {
        for(int j = 0, y = starty; j < doubleRadius; j++, y++)
          pixels[i, j] = colors[x % width, y % height];
      }

      return pixels;
    }

    public override float[,] GetGradients(int radius)
    {
      return AppModel.Instance.GetGradientMatrix(radius);
    }

    public override int GetID()
    {
      // Adding the tool index makes the ID change when another pattern is selected.
      return GetHashCode() + _currentToolIndex;
    }

    public override int MinDistance { get; protected set; }
  }
}
