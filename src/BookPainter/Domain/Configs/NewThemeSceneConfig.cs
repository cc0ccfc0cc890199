/*
 * Config holding one Theme value, which stays at its default until something assigns it.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace BookPainter.Domain.Configs {
	public class NewThemeSceneConfig : Config<NewThemeSceneConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "NewThemeSceneConfig.xml";
		public Theme Theme;

		public NewThemeSceneConfig() : base(FILE_NAME) {

		}
	}
}
