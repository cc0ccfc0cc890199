/*
 * Reuses all AboutUs behaviour under a separate component type.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups {
    public class AboutUsWide : AboutUs {
    }
}
