/*
 * Holds the list of marked images. Images starts as a one-slot array holding null, not as an empty
 * array.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace BookPainter.Domain.Configs {
	public sealed class ImageMarkerConfig : Config<ImageMarkerConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "MarkersConfig.xml";
		public ImageInfo[] Images = new ImageInfo[1];

		public ImageMarkerConfig() : base(FILE_NAME) {}
	}
}
