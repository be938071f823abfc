namespace com.tormera.modules.nlayout.geometry
{
	
	using System;
	using System.Drawing; 
	
	/// <summary>Some support methods for graphical calculations</summary>
	public class GraphicalUtil
	{
		/// <summary>Initialized and never to be changed Point representing (0,0)</summary>
		public static readonly System.Drawing.Point ZERO = System.Drawing.Point.Empty;
		
		/// <returns> scalar porudct of point1 and point2 </returns>
		public static int scalarProduct(System.Drawing.Point vector1, System.Drawing.Point vector2)
		{
			// A zero vector gives a product of 0.
			if (vector1.IsEmpty || vector2.IsEmpty)
				return 0;
			
			return vector1.X * vector2.X + vector1.Y * vector2.Y;
		}
		
		/// <summary> Calculates distance between point1 and point2</summary>
		/// <param name="point1"></param>
		/// <param name="point2"></param>
		/// <returns></returns>
		public static double distance(System.Drawing.Point point1, System.Drawing.Point point2)
		{
			return distance(point1.X, point1.Y, point2.X, point2.Y);
		}
		
		/// <summary>Calculates distance between (point1X, point1Y) and (point2X, point2Y)</summary>
		/// <param name="point1X"></param>
		/// <param name="point1Y"></param>
		/// <param name="point2X"></param>
		/// <param name="point2Y"></param>
		/// <returns></returns>
		public static double distance(int point1X, int point1Y, int point2X, int point2Y)
		{
			double dx = point1X - point2X;
			double dy = point1Y - point2Y;
			
			return (System.Math.Sqrt(dx * dx + dy * dy));
		}
		
		/// <summary>Calculates length of the vector</summary>
		/// <param name="vectorX"></param>
		/// <param name="vectorY"></param>
		/// <returns></returns>
		public static double length(int vectorX, int vectorY)
		{
			// Squares are computed in int before the square root, so very large components
			// overflow.
			return (System.Math.Sqrt(vectorX * vectorX + vectorY * vectorY));
		}
		
		/// <summary>
		/// Returns the "center"point of point1 and point2
		/// </summary>
		/// <param name="point1"></param>
		/// <param name="point2"></param>
		public static System.Drawing.Point centerTo(System.Drawing.Point point1, System.Drawing.Point point2)
		{
			if (point1.IsEmpty && point2.IsEmpty)
				return System.Drawing.Point.Empty;
            
			// Integer division truncates toward zero, e.g. x values 1 and 4 give 2.
			int newx = (point1.X + point2.X) / 2;
			int newy = (point1.Y + point2.Y) / 2;
            
			return new System.Drawing.Point(newx, newy);
		}

		/// <summary>Returns the point lying between point1 and point2 at the fraction s from point1</summary>
		/// <param name="point1"></param>
		/// <param name="point2"></param>
		/// <param name="s">		A double between 0 and 1</param>
		/// <returns></returns>
		public static System.Drawing.Point inPoint(System.Drawing.Point point1, System.Drawing.Point point2, double s)
		{
			if (point1.IsEmpty && point2.IsEmpty)
				return System.Drawing.Point.Empty;
			
			// s = 0 gives point1 and s = 1 gives point2; halves round away from zero.
			int inx = (int) System.Math.Round((double) point1.X * (1 - s) + point2.X * s, System.MidpointRounding.AwayFromZero);
			int iny = (int) System.Math.Round((double) point1.Y * (1 - s) + point2.Y * s, System.MidpointRounding.AwayFromZero);

			return new System.Drawing.Point(inx, iny);
		}
		
		/// <summary>
		/// Returns the sign of the double passed.
		/// </summary>
		/// <param name="value"></param>
		public static System.SByte sign(double value)
		{
			if (value > 0.0)
				return 1;
			else if (value < 0.0)
				return - 1;
			
			return 0;
		}

		/// <summary>
		/// Rotates the passed point around the zero point (rotation performed in the mathematics way:
		/// negative value meana clockwise, positive - counterclockwise)
		/// </summary>
		/// <param name="pointToRotate">
		/// The point to rotate
		/// </param>
		/// <param name="zero">
		/// The point around which rotation is accomplished.
		/// </param>
		/// <param name="rotation"></param>
		/// <returns>
		/// Returns the rotated point.
		/// </returns>
		public static System.Drawing.Point rotate(ref System.Drawing.Point pointToRotate, System.Drawing.Point zero, Rotation rotation)
		{
			if (rotation == null || !rotation.Valid)
				return System.Drawing.Point.Empty;
			
			int tempX = pointToRotate.X - zero.X;
			int tempY = pointToRotate.Y - zero.Y;
			
			int xRotated = (int) (rotation.Cos * (double) tempX - rotation.Sin * (double) tempY);
			int yRotated = (int) (rotation.Cos * (double) tempY + rotation.Sin * (double) tempX);
			
			pointToRotate.X = xRotated + zero.X;
			pointToRotate.Y = yRotated + zero.Y;
			
			return pointToRotate;
		}
		
		[STAThread]
		public static void  Main(System.String[] a)
		{
			
			System.Drawing.Point p1 = new System.Drawing.Point(122, 120);
			System.Drawing.Point p2 = new System.Drawing.Point(146, 120);
			
			double l = distance(p2, p1);
			System.Console.Error.WriteLine("l = " + l);
			
			double sprop = 10.0 / 24;
			System.Console.Error.WriteLine("sprop = " + sprop);
			
			System.Drawing.Point result = inPoint(p2, p1, sprop);
			System.Console.Error.WriteLine("in = " + result);
		}
	}
}
