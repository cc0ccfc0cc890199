/*
 * Immutable settings for one drawing tool: a radius range, a minimum distance, the tool kind, a
 * colour palette and pattern names, all fixed at construction.
 */
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.Domain.Configs {
	public sealed class DrawToolModel : DomainObject {
		public readonly int MinRadius;
		public readonly int MaxRadius;
		public readonly int MinDistance;
		public readonly ToolType ToolType;
		public readonly Color[] ToolColors;
		public readonly string[] PatternNames;

		public DrawToolModel(int minRadius, int maxRadius, int minDistance, 
		                     ToolType toolType, Color[] toolColors, string[] patternNames) {
			this.MinRadius = minRadius;
			this.MaxRadius = maxRadius;
			this.MinDistance = minDistance;
			this.ToolType = toolType;
			this.ToolColors = toolColors;
			this.PatternNames = patternNames;
		}

		/// <summary>
		/// Leaves every field at its default: zeros for the ints, null arrays and the default value
		/// of ToolType.
		/// </summary>
		public DrawToolModel() {

		}
	}
}
