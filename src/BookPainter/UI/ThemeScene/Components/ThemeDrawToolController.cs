/*
 * A shared base for theme brush tools. It holds either a colour list or a pattern list, the radius
 * range and the selected tool index.
 */
using System.Collections.Generic;
using System.Linq;
using BookPainter.FaaCore.Data;
using BookPainter.UI.Managers.Brush;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public abstract class ThemeDrawToolController : DrawToolController
  {
    protected int _currentToolIndex;

    protected List<Color32> _brushColors;

    protected List<Texture2D> _brushPatterns;

    public int ToolIndex
    {
      get { return _currentToolIndex; }
      // Clamped to the colour list if one was set, otherwise to the pattern list; with 5 colours,
      // 7 becomes 4 and -1 becomes 0. With neither list set, the value is dropped.
      set
      {
        if(_brushColors != null)
          _currentToolIndex = Mathf.Clamp(value, 0, _brushColors.Count - 1);
        else if(_brushPatterns != null)
          _currentToolIndex = Mathf.Clamp(value, 0, _brushPatterns.Count - 1);
      }
    }

    public virtual void Init(IEnumerable<Color32> colors, int minRadius, int maxRadius)
    {
      // ToList copies the sequence, so later changes to the caller's collection are not seen.
      _brushColors = colors.ToList();
      MinRadius = minRadius;
      MaxRadius = maxRadius;
    }

    public virtual void Init(IEnumerable<Texture2D> textures, int minRadius, int maxRadius)
    {
      _brushPatterns = textures.ToList();
      MinRadius = minRadius;
      MaxRadius = maxRadius;
    }
  }
}
