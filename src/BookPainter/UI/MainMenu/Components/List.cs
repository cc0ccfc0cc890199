/*
 * Declares an empty internal class with no members.
 */
namespace BookPainter.UI.MainMenu.Components
{
	internal class List
	{
	}
}
