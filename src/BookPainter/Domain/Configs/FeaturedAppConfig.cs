/*
 * Describes featured apps. Each FeaturedAppModel is an immutable set of two redirect URLs, an
 * image URL and a Prebuilded flag, and FeaturedAppConfig holds a Version number together with an
 * array of these models.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.Domain;

namespace BookPainter.Domain.Configs {
	public class FeaturedAppModel : DomainObject {
		public readonly string RedirectUrl;
		public readonly string RedirectIOSUrl;
		public readonly bool Prebuilded;
		public readonly string ImageUrl;

		public FeaturedAppModel() {
			RedirectUrl = string.Empty;
			RedirectIOSUrl = string.Empty;
			ImageUrl = string.Empty;
			Prebuilded = false;
		}

		public FeaturedAppModel(string redirectUrl, string redirectIOSUrl, string imageUrl, bool prebuilded = false) {
			RedirectUrl = redirectUrl;
			RedirectIOSUrl = redirectIOSUrl;
			ImageUrl = imageUrl;
			Prebuilded = prebuilded;
		}
	}

	public class FeaturedAppConfig : Config<FeaturedAppConfig, XmlSerializationPolicy> {
		public const string FileName = "FeaturedAppConfig.xml";

		public int Version;
		public FeaturedAppModel[] FeaturedApps;

		/// <summary>
		/// Leaves FeaturedApps null and Version 0; CreateDefault is the path that yields a non-null
		/// array.
		/// </summary>
		public FeaturedAppConfig() : base(FileName) {
			
		}

		/// <summary>
		/// Returns Version 0 with exactly one entry, whose strings are all empty and whose
		/// Prebuilded is false.
		/// </summary>
		public static FeaturedAppConfig CreateDefault() {
			var config = new FeaturedAppConfig();

			config.Version = 0;

			config.FeaturedApps = new FeaturedAppModel[1];

			config.FeaturedApps[0] = new FeaturedAppModel();

			return config;
		}
	}
}
