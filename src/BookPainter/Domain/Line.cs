/*
 * Immutable segment given by a start point and an end point.
 */
using UnityEngine;

namespace BookPainter.Domain {
	public sealed class Line {
		public readonly Vector3 Start;
		public readonly Vector3 End;

		public Line(Vector3 start, Vector3 end) {
			Start = start;
			End = end;
		}
	}
}
