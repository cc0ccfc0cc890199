/*
 * Immutable record of one saved painting: its name, its image and preview URLs, and a DateTime.
 * The parameterless constructor leaves all four at their defaults.
 */
using SyroLio.Domain;
using System;

namespace BookPainter.Domain.Configs {
	public class PaintedImage : DomainObject {
		public readonly string ImageName;
		public readonly string ImageUrl;
		public readonly string PreviewUrl;
		public readonly DateTime Date;

		public PaintedImage(string imageName, string imageUrl, string previewUrl, DateTime date) {
			ImageName = imageName;
			ImageUrl = imageUrl;
			PreviewUrl = previewUrl;
			Date = date;
		}

		public PaintedImage() { }

	}
}
