/*
 * An immutable record of one drawn line: its two endpoints, the brush radius and the tool that
 * drew it. Length is the straight distance between the endpoints, so (0,0,0) to (3,4,0) gives 5.
 */
using UnityEngine;
using BookPainter.UI;


namespace Scripts.BookPainter.UI.Game.Domain {
	/// <summary>
	/// Данные о линии нарисованной пользователем
	/// </summary>
	public class LineData
	{
		public readonly Vector3 StartPoint;
		public readonly Vector3 EndPoint;
		public readonly int BrushRadius;
		public readonly DrawToolController DrawTool;

		public LineData( Vector3 startPoint, Vector3 endPoint, int brushRadius, DrawToolController tool)
		{
			StartPoint = startPoint;
			EndPoint = endPoint;
			BrushRadius = brushRadius;
			this.DrawTool = tool;
		}

		public float Length {
			get {
				return Vector3.Distance (StartPoint, EndPoint);
			}
		}

		public override string ToString ()
		{
			// Includes the computed Length next to the stored values.
			return string.Format ("[StartPoint={0}, EndPoint={1}, BrushRadius={2}, Length={3}]", StartPoint, EndPoint, BrushRadius,Length);
		}
		
	}

}
