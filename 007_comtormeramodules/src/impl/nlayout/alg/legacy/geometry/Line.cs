using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary> This class represents a straight line.
	/// </summary>
	public sealed class Line : Element
	{
		public int X1
		{
			get
			{
				return this.x1;
			}
			
		}
		public int Y1
		{
			get
			{
				return this.y1;
			}
			
		}
		public int X2
		{
			get
			{
				return this.x2;
			}
			
		}
		public int Y2
		{
			get
			{
				return this.y2;
			}
			
		}
		public override int Left
		{
			get
			{
				return (this.x1 < this.x2)?this.x1:this.x2;
			}
			
		}
		public override int Right
		{
			get
			{
				return (this.x1 > this.x2)?this.x1:this.x2;
			}
			
		}
		public override int Top
		{
			get
			{
				return (this.y1 < this.y2)?this.y1:this.y2;
			}
			
		}
		public override int Bottom
		{
			get
			{
				return (this.y1 > this.y2)?this.y1:this.y2;
			}
			
		}
		internal int x1;
		internal int y1;
		internal int x2;
		internal int y2;
		
		/// <summary> Creates a new line with given endpoints. </summary>
		public Line(int x1, int y1, int x2, int y2):base(null)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}
		
		/// <summary> Creates a new line with given endpoints and attaches given user-specified object. </summary>
		public Line(int x1, int y1, int x2, int y2, System.Object obj):base(obj)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}
		
		/// <summary> Sets given line's endpoints </summary>
		public void  setPoints(int x1, int y1, int x2, int y2)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}
		
		/// <summary> Sets given line's endpoints and attaches given user-specified object. </summary>
		public void  setPoints(int x1, int y1, int x2, int y2, System.Object obj)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
			this.Object = obj;
		}
		
		/// <summary> Indicates if this line is equal to an other object </summary>
		public  override bool Equals(System.Object obj)
		{
			if (obj != null && obj is Line)
			{
				Line l = (Line) obj;
				// Lines are undirected, so swapped endpoints still compare equal. The attached
				// objects must be the same reference.
				return ((this.x1 == l.x1 && this.x2 == l.x2 && this.y1 == l.y1 && this.y2 == l.y2) || (this.x1 == l.x2 && this.x2 == l.x1 && this.y1 == l.y2 && this.y2 == l.y1)) && (this.myObject == l.myObject);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// The hash combines both endpoints symmetrically, so lines that are equal, including
		/// reversed ones, hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int h1 = this.x1 * 31 + this.y1;
				int h2 = this.x2 * 31 + this.y2;
				return h1 + h2;
			}
		}
		
		/// <summary> Shifts the line doing all coordinates greater by passed values. </summary>
		public override void  shift(int dx, int dy)
		{
			this.x1 += dx;
			this.x2 += dx;
			this.y1 += dy;
			this.y2 += dy;
		}
		
		/// <summary> Transponates this element. </summary>
		public override void  transponate()
		{
			// Mirrors both endpoints across the diagonal by swapping x and y.
			int temp = this.x1;
			this.x1 = this.y1;
			this.y1 = temp;
			temp = this.x2;
			this.x2 = this.y2;
			this.y2 = temp;
		}
		
		/// <summary> Returns Y at intersection with vertical line x = const. </summary>
		public int calculateIntersectionWithVertical(int x)
		{
			return this.y1 + (x - this.x1) * (this.y1 - this.y2) / (this.x1 - this.x2);
		}
		
		/// <summary> Returns X at intersection with horizontal line y = const. </summary>
		public int calculateIntersectionWithHorizontal(int y)
		{
			return this.x1 + (y - this.y1) * (this.x1 - this.x2) / (this.y1 - this.y2);
		}
		
		public override System.String ToString()
		{
			return "Line(" + this.x1 + "," + this.y1 + "," + this.x2 + "," + this.y2 + (this.Object != null?("," + this.Object + ")"):")");
		}
	}
}
