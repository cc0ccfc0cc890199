/*
 * Reuses TutorialWideController under this name without adding members.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using DG.Tweening;
using SyroLio.Core;

namespace BookPainter.UI.MainMenu.Components
{
	public class TutorialController : TutorialWideController
    {
	}
}
