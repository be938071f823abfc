namespace com.tormera.modules.nlayout.geometry
{
	
	using System;
	using System.Drawing; 
	
	
	/*	Defines the notation used in rectangle shape calculations.
	* Also R provides some basic calculations that are commonly used in routing and layout.
	*/
	/// <summary> </summary>
	public abstract class BoxInfo
	{
		//!!	sides of R
		public const sbyte TOP_SIDE = 12;
		public const sbyte RIGHT_SIDE = 14;
		public const sbyte BOTTOM_SIDE = 16;
		public const sbyte LEFT_SIDE = 18;
		public const sbyte VERTICAL_CENTER = 111;
		public const sbyte HORIZONTAL_CENTER = 112;
		
		//!!	corners of R
		public const sbyte LEFT_TOP_CORNER = 11;
		public const sbyte RIGHT_TOP_CORNER = 13;
		public const sbyte RIGHT_BOTTOM_CORNER = 15;
		public const sbyte LEFT_BOTTOM_CORNER = 17;
		
		/// <summary>
		/// Returned by lookups when a side, corner or point cannot be resolved.
		/// </summary>
		public const sbyte COMMON_WRONG = 77;
		
		//!!	the same sides and corners under their compass names
		public const sbyte SIDE_NORTH = TOP_SIDE;
		public const sbyte SIDE_EAST = RIGHT_SIDE;
		public const sbyte SIDE_SOUTH = BOTTOM_SIDE;
		public const sbyte SIDE_WEST = LEFT_SIDE;
		public const sbyte EAST = RIGHT_SIDE;
		public const sbyte CORNER_NW = LEFT_TOP_CORNER;
		public const sbyte CORNER_NE = RIGHT_TOP_CORNER;
		public const sbyte CORNER_SE = RIGHT_BOTTOM_CORNER;
		public const sbyte CORNER_SW = LEFT_BOTTOM_CORNER;
		public const sbyte NOT_REACHED_SIDE = COMMON_WRONG;
		public const sbyte NOT_REACHED_CORNER = COMMON_WRONG;
		//!!	what getSidePointBelongs gives for a point on no side
		public const sbyte CENTER = COMMON_WRONG;
		//!!	side used when no nearer side is found
		public const sbyte DEFAULT_SIDE = BOTTOM_SIDE;
		
		//!!	"directions"
		public const bool X_COORDINATE = true;
		public const bool Y_COORDINATE = false;
		public const bool CLOCKWISE_ORDER = true;
		public const bool COUNTERCLOCKWISE_ORDER = false;
		
		/// <summary>Pairs of side and its index: each side is followed by its index.</summary>
		public static readonly sbyte[] SIDE_MAP = new sbyte[]{LEFT_SIDE, 0, TOP_SIDE, 1, RIGHT_SIDE, 2, BOTTOM_SIDE, 3};
		
		public static readonly sbyte[] SIDES = new sbyte[]{LEFT_SIDE, TOP_SIDE, RIGHT_SIDE, BOTTOM_SIDE};
		
		public static string getCoordinateName(bool coordinate)
		{
			if (coordinate)
				return "x";
			return "y";
		}
		
		public static string getSideName(System.SByte side)
		{
			switch (side)
			{
				
				case LEFT_SIDE: 
					return "Left";
				
				case TOP_SIDE: 
					return "Top";
				
				case RIGHT_SIDE: 
					return "Right";
				
				case BOTTOM_SIDE: 
					return "Buttom";
				
				case HORIZONTAL_CENTER: 
					return "horizontal center";
				
				case VERTICAL_CENTER: 
					return "vertical center";
				
				default: 
					return "Wrong side (" + side + ")";
				
			}
		}
		
		public static string getCornerName(System.SByte corner)
		{
			switch (corner)
			{
				
				case LEFT_BOTTOM_CORNER: 
					return "Left-buttom";
				
				case LEFT_TOP_CORNER: 
					return "Left-top";
				
				case RIGHT_BOTTOM_CORNER: 
					return "Right-buttom";
				
				case RIGHT_TOP_CORNER: 
					return "Right-top";
				
				default: 
					return "Wrong corner(" + corner + ")";
				
			}
		}
		
		public static string getElementName(System.SByte element)
		{
			if (sideIsValid(element))
				return getSideName(element);
			
			if (cornerIsValid(element))
				return getCornerName(element);
			
			return "unknown";
		}

		/// <summary>Returns true if specified arguments represents valid side - LEFT_SIDE, RIGHT_SIDE, TOP_SIDE or BOTTOM_SIDE</summary>
		/// <param name="side"></param>
		/// <returns></returns>
		public static bool sideIsValid(System.SByte side)
		{
			if (side == LEFT_SIDE || side == RIGHT_SIDE || side == TOP_SIDE || side == BOTTOM_SIDE)
				return true;
			
			return false;
		}
		
		public static bool cornerIsValid(System.SByte corner)
		{
			if (corner == LEFT_BOTTOM_CORNER || corner == LEFT_TOP_CORNER || corner == RIGHT_BOTTOM_CORNER || corner == RIGHT_TOP_CORNER)
				return true;
			
			return false;
		}

		/// <summary>
		/// Returns line segment containing single side of rect.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="side"></param>
		/// <param name="storage">			Takes line. Can be null. Must return the same line(if given) that the method
		/// will return; </param>
		/// <returns></returns>
		public static PlaneSegment getSideTo(System.Drawing.Rectangle rect, System.SByte side, PlaneSegment storage)
		{
			if (rect.IsEmpty || sideIsValid(side) == false)
				return null;
			
			if (storage == null)
				storage = new PlaneSegment();
			
			switch (side)
			{
				
				case LEFT_SIDE: 
					storage.StartPoint = new System.Drawing.Point(rect.X, rect.Y);
					storage.EndPoint = new System.Drawing.Point(rect.X, rect.Y + rect.Height);
					break;
				
				case TOP_SIDE: 
					storage.StartPoint = new System.Drawing.Point(rect.X, rect.Y);
					storage.EndPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y);
					break;
				
				case RIGHT_SIDE: 
					storage.StartPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y);
					storage.EndPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y + rect.Height);
					break;
				
				case BOTTOM_SIDE: 
					storage.StartPoint = new System.Drawing.Point(rect.X, rect.Y + rect.Height);
					storage.EndPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y + rect.Height);
					break;
			}
			
			return storage;
		}
		
		/// <summary>Takes line. Can be null. Must return the same line(if given) that the method
		/// will return; 
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="side"></param>
		/// <param name="storage"></param>
		/// <returns></returns>
		public static LineSegment getSideLineTo(System.Drawing.Rectangle rect, System.SByte side, LineSegment storage)
		{
			if (rect.IsEmpty)
				return null;
			
			if (storage == null)
				storage = new LineSegment();
			
			if (sideIsVertical(side))
			{
				storage.setBounds(rect.Y, rect.Y + rect.Height);
			}
			else if (sideIsHorizontal(side))
			{
				storage.setBounds(rect.X, rect.X + rect.Width);
			}
			else
				return null;
			
			return storage;
		}
		
		/// <summary>Calculates corner of specified side</summary>
		/// <param name="rect">	- rect to be examined</param>
		/// <param name="corner"> - the specific corner</param>
		/// <returns>coordinates of the corner</returns>
		public static System.Drawing.Point getCornerTo(System.Drawing.Rectangle rect, System.SByte corner)
		{
			if (rect.IsEmpty || cornerIsValid(corner) == false)
				return System.Drawing.Point.Empty;
			
			System.Drawing.Point result = System.Drawing.Point.Empty;
			switch (corner)
			{
				
				case LEFT_TOP_CORNER: 
					result = new System.Drawing.Point(rect.X, rect.Y);
					break;
				
				case RIGHT_TOP_CORNER: 
					result = new System.Drawing.Point(rect.X + rect.Width, rect.Y);
					break;
				
				case RIGHT_BOTTOM_CORNER: 
					result = new System.Drawing.Point(rect.X + rect.Width, rect.Y + rect.Height);
					break;
				
				case LEFT_BOTTOM_CORNER: 
					result = new System.Drawing.Point(rect.X, rect.Y + rect.Height);
					break;
				}
			return result;
		}
		
		/// <summary> Returns the coordinate of the specified side that is constant.
		/// <br>
		/// Example: If the specified side is LEFT_SIDE the return is the value of X that will not change.
		/// If the specified side is TOP_SIDE the return is the value of Y that will not change.
		/// </summary>
		/// <param name="rect">	- rect to be examined.</param>
		/// <param name="side">	- specified side.</param>
		/// <returns> - coordinate, if side was illeagal returned value is Int32.MinValue.</returns>
		public static int getSideConstantCoordinateValue(System.Drawing.Rectangle rect, System.SByte side)
		{
			switch (side)
			{
				
				case LEFT_SIDE: 
					return rect.X;
				
				case TOP_SIDE: 
					return rect.Y;
				
				case RIGHT_SIDE: 
					return rect.X + rect.Width;
				
				case BOTTOM_SIDE: 
					return rect.Y + rect.Height;
				
				default: 
					return System.Int32.MinValue;
				
			}
		}

        /// <summary></summary>
		/// <param name="side"></param>
		/// <returns>true if the constant coordinate of specified side is x, else false</returns>
		public static bool getSideConstantCoordinate(System.SByte side)
		{
			if (side == LEFT_SIDE || side == RIGHT_SIDE)
				return X_COORDINATE;
			else if (side == TOP_SIDE || side == BOTTOM_SIDE)
				return Y_COORDINATE;
			// An invalid side gives false, the same as Y_COORDINATE, so callers must validate the
			// side first.
			return !(true);
		}
		
		public static bool getSideVariableCoordinate(System.SByte side)
		{
			if (side == LEFT_SIDE || side == RIGHT_SIDE)
				return Y_COORDINATE;
			else if (side == TOP_SIDE || side == BOTTOM_SIDE)
				return X_COORDINATE;
			// An invalid side gives false, the same as Y_COORDINATE.
			return false;
		}

		/// <summary>
		/// Returns the specific side to which the point belongs. If the point belongs to more then one sides
		/// the corner's side will be returned.
		/// For example, if the point is left_top corner of rect, the retun will be LEFT_SIDE.
		/// </summary>
		/// <param name="rect">			Tested rect</param>
		/// <param name="point">		The point.</param>
		/// <returns> - the number of this side - LEFT_SIDE, RIGHT_SIDE, TOP_SIDE, BOTTOM_SIDE, or COMMON_WRONG</returns>
		public static System.SByte getSidePointBelongs(System.Drawing.Rectangle rect, System.Drawing.Point point)
		{
			return getSidePointBelongs(rect, point, 0);
		}
		
		/// <summary>
		/// Returns the specific side to which the point belongs. If the point belongs to more then one sides
		/// the corner's side will be returned.
		/// For example, if the point is left_top corner of rect, the retun will be LEFT_SIDE.
		/// </summary>
		/// <param name="rect">			Tested rect</param>
		/// <param name="point">		The point.</param>
		/// <param name="proximity">	The distance to one side of wich also will be checked</param>
		/// <returns> - the number of this side - LEFT_SIDE, RIGHT_SIDE, TOP_SIDE, BOTTOM_SIDE, or COMMON_WRONG</returns>
		public static System.SByte getSidePointBelongs(System.Drawing.Rectangle rect, System.Drawing.Point point, int proximity)
		{
			if (rect.IsEmpty || point.IsEmpty)
				return COMMON_WRONG;
			
			proximity = System.Math.Max(0, proximity);
			if (System.Math.Abs(point.X - rect.X) <= proximity && point.Y >= rect.Y && point.Y <= (rect.Y + rect.Height))
			{
				return LEFT_SIDE;
			}
			if (System.Math.Abs(point.X - (rect.X + rect.Width)) <= proximity && point.Y >= rect.Y && point.Y <= (rect.Y + rect.Height))
			{
				return RIGHT_SIDE;
			}
			if (System.Math.Abs(point.Y - rect.Y) <= proximity && point.X >= rect.X && point.X <= (rect.X + rect.Width))
			{
				return TOP_SIDE;
			}
			if (System.Math.Abs(point.Y - (rect.Y + rect.Height)) <= proximity && point.X >= rect.X && point.X <= (rect.X + rect.Width))
			{
				return BOTTOM_SIDE;
			}
			return COMMON_WRONG;
		}
		
		/// <summary>
		/// Returns the point belonging to specified side and having specified coordinate. The argument coordinate must belong to this side, otherwise the
		/// nearest boundary of the side will be returned.
		/// </summary>
		/// <param name="rect">			The tested rect</param>
		/// <param name="side"></param>
		/// <param name="coordinate">	The coordinate form the one of the "directions"</param>
		/// <returns></returns>
		public static System.Drawing.Point getPointOnSide(System.Drawing.Rectangle rect, System.SByte side, int coordinate)
		{
			switch (side)
			{
				
				case LEFT_SIDE: 
					if (coordinate < rect.Y)
						coordinate = rect.Y;
					else if (coordinate > (rect.Y + rect.Height))
						coordinate = rect.Y + rect.Height;
					return new System.Drawing.Point(rect.X, coordinate);
				
				case TOP_SIDE: 
					if (coordinate < rect.X)
						coordinate = rect.X;
					else if (coordinate > (rect.X + rect.Width))
						coordinate = rect.X + rect.Width;
					return new System.Drawing.Point(coordinate, rect.Y);
				
				case RIGHT_SIDE: 
					if (coordinate < rect.Y)
						coordinate = rect.Y;
					else if (coordinate > (rect.Y + rect.Height))
						coordinate = rect.Y + rect.Height;
					return new System.Drawing.Point(rect.X + rect.Width, coordinate);
				
				case BOTTOM_SIDE: 
					if (coordinate < rect.X)
						coordinate = rect.X;
					else if (coordinate > (rect.X + rect.Width))
						coordinate = rect.X + rect.Width;
					return new System.Drawing.Point(coordinate, rect.Y + rect.Height);
				}

			return System.Drawing.Point.Empty;
		}
		
		/// <summary>Checks whether thr point belongs to the given side.</summary>
		/// <param name="rect">		- tested rect</param>
		/// <param name="side"></param>
		/// <param name="point">	- tested point.</param>
		/// <param name="proximity">- admissible error in pixels in determination when point is on line </param>
		/// <returns> True if belongs</returns>
		public static bool pointBelongToSide(System.Drawing.Rectangle rect, System.SByte side, System.Drawing.Point point, int proximity)
		{
			if (rect.IsEmpty || point.IsEmpty)
				return false;
			
			proximity = System.Math.Abs(proximity);
			
			int xdist, ydist;
			switch (side)
			{
				
				case LEFT_SIDE: 
					xdist = rect.X - point.X;
					ydist = 0;
					if (point.Y < rect.Y)
						ydist = rect.Y - point.Y;
					else if (point.Y > (rect.Y + rect.Height))
						ydist = (rect.Y + rect.Height) - point.Y;
					break;
				
				case RIGHT_SIDE: 
					xdist = rect.X + rect.Width - point.X;
					ydist = 0;
					if (point.Y < rect.Y)
						ydist = rect.Y - point.Y;
					else if (point.Y > (rect.Y + rect.Height))
						ydist = (rect.Y + rect.Height) - point.Y;
					break;
				
				case TOP_SIDE: 
					ydist = rect.Y - point.Y;
					xdist = 0;
					if (point.X < rect.X)
						xdist = rect.X - point.X;
					else if (point.X > (rect.X + rect.Width))
						xdist = (rect.X + rect.Width) - point.X;
					break;
				
				case BOTTOM_SIDE: 
					ydist = rect.Y + rect.Height - point.Y;
					xdist = 0;
					if (point.X < rect.X)
						xdist = rect.X - point.X;
					else if (point.X > (rect.X + rect.Width))
						xdist = (rect.X + rect.Width) - point.X;
					break;
				
				default: 
					return false;
				
			}
			return com.tormera.modules.nlayout.geometry.GraphicalUtil.length(xdist, ydist) <= proximity;
		}
		
		/// <summary>Joins the shapes of two rects. Example of usability - when need to calculate
		/// the cible field of routing initiator that possess label. In this case over the initiator rect
		/// will be implemented the label rect and after this will be invokedthis method.
		/// </summary>
		/// <param name="r1">		- First rect.</param>
		/// <param name="r2">		- Second rect.</param>
		/// <param name="result">The resulting joined rectangle</param>
		public static void joinBoxes(System.Drawing.Rectangle r1, System.Drawing.Rectangle r2, ref System.Drawing.Rectangle result)
		{
			if (r1.IsEmpty || r2.IsEmpty)
				return ;
			
			int leftBorderResult = System.Math.Min(r1.X, r2.X);
			int topBorderResult = System.Math.Min(r1.Y, r2.Y);
			int rightBorderResult = System.Math.Max(r1.X + r1.Width, r2.X + r2.Width);
			int buttomBorderResult = System.Math.Max(r1.Y + r1.Height, r2.Y + r2.Height);
			
			result.X = leftBorderResult;
			result.Y = topBorderResult;
			result.Width = rightBorderResult - leftBorderResult;
			result.Height = buttomBorderResult - topBorderResult;
		}
		
		/// <summary> Returns the minimal rect that is a box to all rects in rects</summary>
		/// <param name="rects"> collection</param>
		/// <returns></returns>
		public static System.Drawing.Rectangle joinBoxesTo(System.Collections.IList rects)
		{
			if (rects == null || rects.Count == 0)
				return System.Drawing.Rectangle.Empty;
			
			int leftBorder = System.Int32.MaxValue; 
			int topBorder = System.Int32.MaxValue;
			int rightBorder = System.Int32.MinValue;
			int bottomBorder = System.Int32.MinValue;
			
			System.Drawing.Rectangle r;
			for (int i = 0; i < rects.Count; i++)
			{
				r = (System.Drawing.Rectangle) rects[i];
				leftBorder = System.Math.Min(leftBorder, r.X);
				topBorder = System.Math.Min(topBorder, r.Y);
				rightBorder = System.Math.Max(rightBorder, r.X + r.Width);
				bottomBorder = System.Math.Max(bottomBorder, r.Y + r.Height);
			}
			return new System.Drawing.Rectangle(leftBorder, topBorder, rightBorder - leftBorder, bottomBorder - topBorder);
		}

		/// <summary>
		/// Checks whether two rectangles intersect.
		/// </summary>
		/// <param name="r1">First rectangle</param>
		/// <param name="r2">Second rectanlge</param>
		/// <returns></returns>
		public static bool boxesIntersect(System.Drawing.Rectangle r1, System.Drawing.Rectangle r2)
		{
			if (r1.IsEmpty || r2.IsEmpty)
				return false;
			
			return System.Math.Max(r1.X, r2.X) <= System.Math.Min(r1.X + r1.Width, r2.X + r2.Width) && System.Math.Max(r1.Y, r2.Y) <= System.Math.Min(r1.Y + r1.Height, r2.Y + r2.Height);
		}
		
		public static bool sideIsVertical(System.SByte side)
		{
			return (side == LEFT_SIDE || side == RIGHT_SIDE);
		}
		
		public static bool sideIsHorizontal(System.SByte side)
		{
			return (side == TOP_SIDE || side == BOTTOM_SIDE);
		}
		
		/// <summary> 
		/// Returns whether a side is the right/bottom side. If the side is not valid the
		/// false will be returned.
		/// </summary>
		/// <param name="side"> the side which is to be examined</param>
		/// <returns>Whether side is farther from point 0.</returns>
		public static bool sideIsFar(System.SByte side)
		{
			return (side == RIGHT_SIDE || side == BOTTOM_SIDE);
		}

		/// <summary>
		/// Returns the far side (RIGHT_SIDE or BOTTOM_SIDE).
		/// </summary>
		/// <param name="isVertical">If true the right side is returned else the bottom side.</param>
		/// <returns></returns>
		public static sbyte getFarSide(bool isVertical)
		{
			if (!isVertical) return Convert.ToSByte(BOTTOM_SIDE);
				return Convert.ToSByte(RIGHT_SIDE);
		}
		
		/// <summary>
		/// Returns the close side (LEFT_SIDE or TOP_SIDE).
		/// </summary>
		/// <param name="isVertical">If true the left side is returned else the top side.</param>
		/// <returns></returns>
		public static sbyte getCloseSide(bool isVertical)
		{
			if (!isVertical) return Convert.ToSByte(TOP_SIDE);
				return Convert.ToSByte(LEFT_SIDE);
		}
		
		public static sbyte getOppositeSide(System.SByte side)
		{
			switch (side)
			{
				
				case RIGHT_SIDE: 
					return LEFT_SIDE;
				
				case LEFT_SIDE: 
					return RIGHT_SIDE;
				
				case TOP_SIDE: 
					return BOTTOM_SIDE;
				
				case BOTTOM_SIDE: 
					return TOP_SIDE;
				
				default: 
					return COMMON_WRONG;
				
			}
		}
		
		public static int getPointCoordinate(System.Drawing.Point point, bool coordinate)
		{
			if (coordinate)
				return point.X;
			return point.Y;
		}
		
		public static int getPointCoordinate(int x, int y, bool coordinate)
		{
			if (coordinate)
				return x;
			return y;
		}
		
		public static void  setPointCoordinate(ref System.Drawing.Point  point, int toBeSeted, bool coordinate)
		{
			if (coordinate)
				point.X = toBeSeted;
			else
				point.Y = toBeSeted;
		}

		/// <summary>
		/// Returns a linear segment containing projection of intersection of r1 and r2 to the X axis.
		/// If there is no x-intercetion null is returned.
		/// </summary>
		/// <param name="r1">
		/// One rectangle
		/// </param>
		/// <param name="r2">
		/// Another rectangle</param>
		/// <param name="storage">
		/// LineSegment to be returned. Can be null. Must return the same line that the method
		/// will return;
		/// </param>
		/// <returns></returns>
		public static LineSegment getBoxesXIntersectionTo(System.Drawing.Rectangle r1, System.Drawing.Rectangle r2, LineSegment storage)
		{
			if (r1.IsEmpty || r2.IsEmpty)
				return null;

			return getBoxesIntersesctionTo(r1.X, r1.X + r1.Width, r2.X, r2.X + r2.Width, storage);
		}
		
		/// <summary>
		/// Returns a linear segment containing projection of intersection of r1 and r2 to the Y axis.
		/// If there is no y-intercetion null is returned.
		/// </summary>
		/// <param name="r1">The one rectangle</param>
		/// <param name="r2">Another rectangle</param>
		/// <param name="storage">
		/// LineSegment to be returned. Can be null. Must return the same line that the method
		/// will return;
		/// </param>
		/// <returns></returns>
		public static LineSegment getBoxesYIntersectionTo(System.Drawing.Rectangle r1, System.Drawing.Rectangle r2, LineSegment storage)
		{
			if (r1.IsEmpty || r2.IsEmpty)
				return null;
			return getBoxesIntersesctionTo(r1.Y, r1.Y + r1.Height, r2.Y, r2.Y + r2.Height, storage);
		}
		
		/// <summary>
		/// The sz parameters are end coordinates, not sizes. Ranges that only touch give a
		/// zero-length segment; disjoint ranges give null.
		/// </summary>
		private static LineSegment getBoxesIntersesctionTo(int p1, int sz1, int p2, int sz2, LineSegment storage)
		{
			int maxLeftCoordinate = System.Math.Max(p1, p2);
			int minRightCoordinate = System.Math.Min(sz1, sz2);
			
			if (maxLeftCoordinate > minRightCoordinate)
				return null;
			
			if (storage == null)
				storage = new LineSegment((double) maxLeftCoordinate, (double) minRightCoordinate);
			else
				storage.setBounds(maxLeftCoordinate, minRightCoordinate);

			return storage;
		}
		
		/// <summary>
		/// Looks up the side and returns the entry after it, e.g. TOP_SIDE gives 1. A value not in
		/// the map makes the search return -1, and index 0 then returns LEFT_SIDE.
		/// </summary>
		public static sbyte getIndexBySide(System.SByte side)
		{
			return SIDE_MAP[LayoutAccess.UtilManager.Sorter.linearSearch(SIDE_MAP, side) + 1];
		}
		
		/// <summary>
		/// An index is found by matching the value itself, e.g. 2 gives RIGHT_SIDE. An index value
		/// that is not in the map gives an out-of-range read.
		/// </summary>
		public static sbyte getSideByIndex(System.SByte index)
		{
			return SIDE_MAP[LayoutAccess.UtilManager.Sorter.linearSearch(SIDE_MAP, index) - 1];
		}
	}
}
