/*
 * Plain mutable record of one user's play statistics for a Day, including the images they painted.
 */
using SyroLio.Domain;
using System;

namespace BookPainter.Domain.Configs.UI.Controls {
	public class UserStats : DomainObject {
		public long TotalPaintedArea;
		public DateTime Day;
		public long StrokesNum;
		public double MinutesInGame;
		public double AverageTime;
		public long[] PaintedAreaByColor;
		public PaintedImage[] PaintedImages;
	}
}
