/*
 * Immutable touch sample: a position with an integer radius.
 */
using UnityEngine;

namespace BookPainter.Domain {
	public sealed class TouchPoint {
		public readonly Vector3 Position;
		public readonly int Radius;

		public TouchPoint(Vector3 position, int radius) {
			Position = position;
			Radius = radius;
		}
	}
}
