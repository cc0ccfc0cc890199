/*
 * Lists the languages, each pairing an icon name with a language name. Languages starts empty
 * rather than null, and DEFAULT_LANGUAGE is English, the first entry that
 * InternalDataConfig.CreateLanguages builds.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.Domain;

namespace BookPainter.Domain.Configs {
	public sealed class LanguageItemModel : DomainObject {
		public readonly string ItemIconName;
		public readonly string LanguageName;

		/// <summary>
		/// Both fields become empty strings, so neither is null.
		/// </summary>
		public LanguageItemModel() {
			ItemIconName = string.Empty;
			LanguageName = string.Empty;
		}

		public LanguageItemModel(string itemIconName, string languageName) {
			ItemIconName = itemIconName;
			LanguageName = languageName;
		}
	}

	public sealed class LanguageConfig : Config<LanguageConfig, XmlSerializationPolicy> {
		public const string FileName = "LanguageConfig.xml";
		public static readonly string DEFAULT_LANGUAGE = "English";

		public LanguageItemModel[] Languages;

		public LanguageConfig() : base(FileName) {
			Languages = new LanguageItemModel[0];
		}
	}
}
