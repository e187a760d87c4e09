using com.zalrotor.airong.ds;

namespace com.zalrotor.airong.euclidean
{
	// An axis-aligned rectangle on a grid, its edges included.
	public class Rectangle
	{
		private readonly int x1, y1, x2, y2;

		public Rectangle(int x1, int y1, int x2, int y2)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}

		public bool contains(Tuple<int, int> point)
		{
			// Bounds are inclusive, so with (0,0,2,2) the point (2,2) is inside. This assumes x1
			// <= x2 and y1 <= y2.
			return point.first >= x1 && point.first <= x2 && point.second >= y1 && point.second <= y2;
		}
	}
}
