using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace BookPainter.Domain.Configs {

	/// <summary>
	/// Builded themes list.
	/// </summary>
	public sealed class BuildedThemesList : Config<BuildedThemesList, XmlSerializationPolicy> {
		
		/// <summary>
		/// The name of the file.
		/// </summary>
		public const string FILE_NAME = "BuildedThemesList.xml";

		/// <summary>
		/// The theme names.
		/// </summary>
		public string[] ThemeNames;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:BookPainter.Domain.Configs.BuildedThemesList"/> class.
		/// </summary>
		public BuildedThemesList() : base(FILE_NAME) {
			// Starts empty rather than null, so a list that was never filled still enumerates
			// safely with zero theme names.
			ThemeNames = new string[0];
		}
	}
}
