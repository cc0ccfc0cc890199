/*
 * Subclass of ThemeBuyPopup that adds no members; all its behaviour is inherited.
 */
using UnityEngine;

namespace BookPainter.UI.Popups
{
    public class ThemeBuyPopupWide : ThemeBuyPopup
    {

    }
}
