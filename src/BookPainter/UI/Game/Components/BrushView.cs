/*
 * A brush tool view with no behaviour beyond DrawToolView; BrushController instantiates it.
 */
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.Game.Components
{
    public sealed class BrushView : DrawToolView
    {
        public BrushView() : base()
        {
        }
    }
}
