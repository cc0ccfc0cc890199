/*
 * Inherits all tab, store and sound behaviour from ForParentsTabController unchanged.
 */
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public sealed class ForParentsTabWideController : ForParentsTabController
    {
    }
}
