/*
 * Downloads a theme's content by reading its URL from AppConfig.ThemesUrl, keyed by the theme name
 * of the ThemeContent file, and starting the inherited LoadURL coroutine.
 */
#region

using SyroLio.Core;

#endregion

namespace BookPainter.States
{
    public class DownloadContentCommand : DownloadManagerCommand
	{
		public DownloadContentCommand()
		{
		}

		protected override void Download()
		{
			// File is expected to be a ThemeContent; with any other type the cast gives null and
			// reading ThemeName throws.
			var themeContent = File as ThemeContent;
			var url = AppConfig.ThemesUrl[themeContent.ThemeName];
			StartCoroutine(LoadURL(url));
		}
	}
}
