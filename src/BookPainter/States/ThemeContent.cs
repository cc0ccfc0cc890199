/*
 * A downloadable file named after its theme that keeps the raw bytes of the downloaded response.
 */
#region

using SyroLio.Core;

#endregion

namespace BookPainter.States
{
	public class ThemeContent : DynamicFile
	{
	    public readonly string ThemeName;

        /// <summary>
        /// Stays null until Load is called, so Bytes reads null before the download completes.
        /// </summary>
        private byte[] _bytes;

        public ThemeContent(string themeName)
		{
		    ThemeName = themeName;
		    FileName = themeName;
		}

	    public byte[] Bytes
	    {
	        get { return _bytes; }
	    }

        public override void Load(UnityEngine.WWW www)
	    {
	        _bytes = www.bytes;
	    }
    }
}
