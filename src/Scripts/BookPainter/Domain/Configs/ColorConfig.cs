using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace Scripts.BookPainter.Domain.Configs
{
	/// <summary>
	/// Color config.
	/// </summary>
	public class ColorConfig : Config<ColorConfig, XmlSerializationPolicy>
	{
		/// <summary>
		/// The name of the file.
		/// </summary>
		public const string FileName = "ColorConfig.xml";

		/// <summary>
		/// Colors indicator.
		/// </summary>
		public readonly Color[] ColorIndicators;

		/// <summary>
		/// Color names.
		/// </summary>
		public readonly string[] ColorNames;

		/// <summary>
		/// Color descriptions.
		/// </summary>
		public readonly string[] ColorDescriptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ColorConfig"/> class.
		/// </summary>
		public ColorConfig() : base(FileName) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ColorConfig"/> class.
		/// </summary>
		public ColorConfig(Color[] colorIndicators, string[] colorNames, string[] colorDescriptions) : base(FileName){
			// Arrays are stored by reference, not copied; readonly fixes the references, not their
			// elements. The parameterless constructor leaves all three null.
			ColorIndicators = colorIndicators;
			ColorNames = colorNames;
			ColorDescriptions = colorDescriptions;
		}
	}
}
