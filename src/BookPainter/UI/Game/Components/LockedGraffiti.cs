/*
 * Adds nothing; a click on it opens the store through LockedToolPanel.
 */
using BookPainter.UI.Game.Components;
using Scripts.BookPainter.UI.MainMenu.Commands;
using SyroLio.Ads;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BookPainter.UI.Game.Components
{
    public class LockedGraffiti : LockedToolPanel
    {
    }
}
