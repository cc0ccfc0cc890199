/*
 * Integer 2D point compared by value.
 */
using UnityEngine;

namespace BookPainter.Domain {
	public class Point {
		public readonly int X;
		public readonly int Y;

		public Point() {
			
		}

		public Point(int x, int y) {
			X = x;
			Y = y;
		}

		public Point(float x, float y) {
			// Rounds with Mathf.RoundToInt, so 2.4 becomes 2 and 2.6 becomes 3.
			X = Mathf.RoundToInt(x);
			Y = Mathf.RoundToInt(y);
		}

		public override bool Equals(object obj) {
			return obj is Point ? ((obj as Point).X == X) && ((obj as Point).Y == Y) : base.Equals(obj);
		}

		public override int GetHashCode() {
			// Points that are equal under Equals get equal hashes; for example, (3, 7) gives
			// 30007.
			return X * 10000 + Y;
		}
	}
}
