/*
 * Subclass of AgeVerifyingPopup that adds no members, so its behaviour is all inherited.
 */
using BookPainter.UI.Components;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.ThemeScene;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;

namespace BookPainter.UI.Popups
{
    public class OptionsAgeVerifyingPopup : AgeVerifyingPopup
    {
    }
}
