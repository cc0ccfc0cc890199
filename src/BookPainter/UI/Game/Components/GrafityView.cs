/*
 * Gives GrafityController its own DrawToolView type for PrefabFactory.CreateInstance.
 */
using SyroLio.Ads;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Game.Components
{
    public sealed class GrafityView : DrawToolView
    {
    }
}
