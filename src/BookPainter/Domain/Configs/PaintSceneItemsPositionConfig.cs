/*
 * Gives fixed layouts for two to five items on the paint scene. For each item count there is a
 * Place array of positions and a Size array, matched by index and each as long as the count.
 * Within this class only CreateDefault assigns these arrays, since their setters are private.
 */
using BookPainter.UI.Controls;
using UnityEngine;
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace BookPainter.Domain.Configs {
	public class PaintSceneItemsPositionConfig : Config<PaintSceneItemsPositionConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "PaintSceneItemsPositionConfig.xml";

		public PaintSceneItemsPositionConfig() : base(FILE_NAME) {

		}

		public static readonly Vector2 SmallIconSize = new Vector2(170, 170);
		public static readonly Vector2 MediumIconSize = new Vector2(280, 280);
		/// <summary>
		/// Same 280 by 280 as MediumIconSize, so large and medium slots get equal sizes.
		/// </summary>
		public static readonly Vector2 LargeIconSize = new Vector2(280, 280);

		public Vector2[] TwoItemsPlace { get; private set; }
		public Vector2[] ThreItemsPlase { get; private set; }
		public Vector2[] FourItemsPlace { get; private set; }
		public Vector2[] FiveItemsPlace { get; private set; }

		public Vector2[] TwoItemsSize { get; private set; }
		public Vector2[] ThreItemsSize { get; private set; }
		public Vector2[] FourItemsSize { get; private set; }
		public Vector2[] FiveItemsSize { get; private set; }

		/// <summary>
		/// For example, with five items, index 0 sits at (-150, 0) at 280 by 280. Indices 1 to 4
		/// form a two-by-two grid at x 85 and 270 and y 95 and -95, each 170 by 170, with centres
		/// 185 apart across and 190 apart down.
		/// </summary>
		public static PaintSceneItemsPositionConfig CreateDefault() {
			return new PaintSceneItemsPositionConfig {
				TwoItemsPlace = new[] { new Vector2(150, 0), new Vector2(-150, 0) },
				TwoItemsSize = new[] { MediumIconSize, MediumIconSize },
				ThreItemsPlase = new[] { new Vector2(-150, 0), new Vector2(200, 140), new Vector2(200, -140) },
				ThreItemsSize = new[] { LargeIconSize, MediumIconSize, MediumIconSize },
				FourItemsPlace = new[] { new Vector2(-200, 140), new Vector2(-200, -140), new Vector2(200, 140), new Vector2(200, -140) },
				FourItemsSize = new[] { MediumIconSize, MediumIconSize, MediumIconSize, MediumIconSize },
				FiveItemsPlace = new[] { new Vector2(-150, 0), new Vector2(85, 95), new Vector2(270, 95), new Vector2(85, -95), new Vector2(270, -95) },
				FiveItemsSize = new[] { LargeIconSize, SmallIconSize, SmallIconSize, SmallIconSize, SmallIconSize }
			};
		}
	}
}
