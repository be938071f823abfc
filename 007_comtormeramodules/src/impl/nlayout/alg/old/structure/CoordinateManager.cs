/*
 * Translates between a logical frame and drawing coordinates, using the static flag
 * SugiyamaAlgorithm.ourHierarchyDirection. When the flag is true, X and Y pass through unchanged;
 * when it is false, every getter, setter and move swaps the axes. Because the flag is global, all
 * callers share one orientation, and changing it between a read and a write mixes the two frames.
 */
namespace com.tormera.modules.impl.nlayout.alg.old.structure
{
	
	using algorithm = com.tormera.modules.impl.nlayout.alg.old.SugiyamaAlgorithm;
	
	/// <summary> Methods for retrieving proper coordinates regarding the flag
	/// ourHierarchyDirection in class SugiyamaAlgorithm.
	/// </summary>
	public class CoordinateManager
	{
		
		public static int getX(System.Drawing.Point p)
		{
			if (algorithm.ourHierarchyDirection)
			{
				return p.X;
			}
			
			// With the flag false, p = (3,7) gives 7.
			return p.Y;
		}
		
		public static int getY(System.Drawing.Point p)
		{
			if (algorithm.ourHierarchyDirection)
			{
				return p.Y;
			}
			
			return p.X;
		}
		
		public static int getX(int px, int py)
		{
			if (algorithm.ourHierarchyDirection)
			{
				return px;
			}
			
			return py;
		}
		
		public static int getY(int px, int py)
		{
			if (algorithm.ourHierarchyDirection)
			{
				return py;
			}
			
			return px;
		}
		
		public static void  setX(ref System.Drawing.Point p, int x)
		{
			if (algorithm.ourHierarchyDirection)
			{
				p.X = x;
				return ;
			}
			
			p.Y = x;
			return ;
		}
		
		public static void  setY(ref System.Drawing.Point p, int y)
		{
			if (algorithm.ourHierarchyDirection)
			{
				p.Y = y;
				return ;
			}
			
			// The logical Y is stored in the drawing X.
			p.X = y;
			return ;
		}
		
		public static void  move(ref System.Drawing.Point p, System.Drawing.Point moveVector)
		{
			if (algorithm.ourHierarchyDirection)
			{
				p.X = p.X + moveVector.X;
				p.Y = p.Y + moveVector.Y;
			}
			else
			{
				// With the flag false, moving (1,2) by (10,20) gives (21,12).
				p.X = p.X + moveVector.Y;
				p.Y = p.Y + moveVector.X;
			}
			return ;
		}
		
		/// <summary>
		/// Swaps X and Y in place when the flag is false; applying it twice restores the point.
		/// </summary>
		public static void  checkPosition(ref System.Drawing.Point p)
		{
			if(!algorithm.ourHierarchyDirection)
			{
				int temp = p.X;
				p.X = p.Y;
				p.Y = temp;
			}
		}
	}
}
