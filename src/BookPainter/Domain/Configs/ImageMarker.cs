/*
 * Plain data for the markers on an image: each marker has an integer X and Y position and a
 * colour.
 */
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.Domain.Configs {
	public sealed class ImageMarker : DomainObject {
		public int X;
		public int Y;
		public Color Col;
	}

	public sealed class ImageInfo : DomainObject {
		public string ImageName;
		public ImageMarker[] Markers;
	}
}
