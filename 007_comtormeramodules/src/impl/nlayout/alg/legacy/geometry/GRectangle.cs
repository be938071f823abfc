/*
 * Models a rectangle turned by an angle given as its sine and cosine, with integer coordinates, as
 * an Element that can be shifted, transposed and placed. Corners, extents and the bounding
 * rectangle are recomputed on each call from x, y, w, h, sin and cos, so these six fields are the
 * whole geometric state. The placement methods invert the corner formulas to move the anchor so
 * that a chosen corner, edge midpoint or centre lands on a point, or slide the shape along one
 * axis against a line. Offsets are rounded half away from zero before the int cast.
 */
using System;
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	public class GRectangle : Element
	{
		/// <summary>
		/// x and y are the first corner, P1; every other corner is derived from it.
		/// </summary>
		internal int x;
		internal int y;
		/// <summary>
		/// w runs along the direction (cos, sin) from P1 to P2, and h along (-sin, cos) from P1 to
		/// P4.
		/// </summary>
		internal int w;
		internal int h;
		/// <summary>
		/// sin and cos are stored as given and used directly as that direction.
		/// </summary>
		internal double sin;
		internal double cos;
		public virtual int X
		{
			get
			{
				return this.x;
			}
			
			set
			{
				this.x = value;
			}
			
		}
		
		public virtual int Y
		{
			get
			{
				return this.y;
			}
			
			set
			{
				this.y = value;
			}
			
		}
		
		public virtual int Width
		{
			get
			{
				return this.w;
			}
			
			set
			{
				this.w = value;
			}
			
		}
		
		public virtual int Height
		{
			get
			{
				return this.h;
			}
			
			set
			{
				this.h = value;
			}
			
		}
		
		public virtual double Sin
		{
			get
			{
				return this.sin;
			}
			
			set
			{
				this.sin = value;
			}
			
		}
		
		public virtual double Cos
		{
			get
			{
				return this.cos;
			}
			
			set
			{
				this.cos = value;
			}
			
		}
		
		/// <summary>
		/// Left is the smallest corner X: P4 lies left of P1 by h*sin when sin is positive, and P2
		/// lies left by w*cos when cos is negative; with x=0, w=10, h=4, sin=0.6, cos=0.8, only the
		/// first applies, giving 0-2 = -2.
		/// </summary>
		public override int Left
		{
			get
			{
				int v = this.x;
				if (this.sin > 0.0)
					v = (int) (v - System.Math.Round(this.h * this.sin, System.MidpointRounding.AwayFromZero));
				if (this.cos < 0.0)
					v = (int) (v + System.Math.Round(this.w * this.cos, System.MidpointRounding.AwayFromZero));
				return v;
			}
			
		}
		
		/// <summary>
		/// Right takes the same offsets with the opposite signs; the example gives 0+8 = 8.
		/// </summary>
		public override int Right
		{
			get
			{
				int v = this.x;
				if (this.sin < 0.0)
					v = (int) (v - System.Math.Round(this.h * this.sin, System.MidpointRounding.AwayFromZero));
				if (this.cos > 0.0)
					v = (int) (v + System.Math.Round(this.w * this.cos, System.MidpointRounding.AwayFromZero));
				return v;
			}
			
		}
		
		/// <summary>
		/// Top adds the negative vertical offsets, w*sin toward P2 and h*cos toward P4; the example
		/// has none, so Top is y = 0.
		/// </summary>
		public override int Top
		{
			get
			{
				int v = this.y;
				if (this.sin < 0.0)
					v = (int) (v + System.Math.Round(this.w * this.sin, System.MidpointRounding.AwayFromZero));
				if (this.cos < 0.0)
					v = (int) (v + System.Math.Round(this.h * this.cos, System.MidpointRounding.AwayFromZero));
				return v;
			}
			
		}
		
		/// <summary>
		/// Bottom adds the positive offsets; in the example 6+3 gives 9, which is P3's Y.
		/// </summary>
		public override int Bottom
		{
			get
			{
				int v = this.y;
				if (this.sin > 0.0)
					v = (int) (v + System.Math.Round(this.w * this.sin, System.MidpointRounding.AwayFromZero));
				if (this.cos > 0.0)
					v = (int) (v + System.Math.Round(this.h * this.cos, System.MidpointRounding.AwayFromZero));
				return v;
			}
			
		}
		
		/// <summary>
		/// The anchor is written through the X and Y setters, the other fields directly; the base
		/// receives null as the attached object.
		/// </summary>
		public GRectangle(int x, int y, int w, int h, double sin, double cos):base(null)
		{
			this.X = x;
			this.Y = y;
			this.w = w;
			this.h = h;
			this.sin = sin;
			this.cos = cos;
		}
		
		public GRectangle(int x, int y, int w, int h, double sin, double cos, System.Object obj):base(obj)
		{
			this.X = x;
			this.Y = y;
			this.w = w;
			this.h = h;
			this.sin = sin;
			this.cos = cos;
		}
		
		public void  setus(int x, int y, int w, int h, double sin, double cos)
		{
			this.X = x;
			this.Y = y;
			this.w = w;
			this.h = h;
			this.sin = sin;
			this.cos = cos;
		}
		
		public void  setus(int x, int y, int w, int h, double sin, double cos, System.Object obj)
		{
			this.X = x;
			this.Y = y;
			this.w = w;
			this.h = h;
			this.sin = sin;
			this.cos = cos;
			this.Object = obj;
		}
		
		/// <summary>
		/// Only the anchor moves, because every corner and extent is computed from it.
		/// </summary>
		public override void  shift(int dx, int dy)
		{
			this.x += dx;
			this.y += dy;
		}
		
		/// <summary>
		/// Mirrors the shape across the diagonal. The old x is kept in oldX because the new y needs
		/// it after x has been overwritten. The new first corner is the old fourth corner with its
		/// coordinates swapped.
		/// </summary>
		public override void  transponate()
		{
			int oldX = this.x;
			this.x = (int) System.Math.Round((this.y + this.h * this.cos), System.MidpointRounding.AwayFromZero);
			this.y = (int) System.Math.Round((oldX - this.h * this.sin), System.MidpointRounding.AwayFromZero);
			// Swapping turns the width direction (cos, sin) into (sin, cos); w and h are kept, so
			// the new width edge is the old P4-to-P3 edge with its coordinates swapped.
			double oldSin = this.sin;
			this.sin = this.cos;
			this.cos = oldSin;
		}
		
		public  override bool Equals(System.Object obj)
		{
			if (obj != null && obj is GRectangle)
			{
				GRectangle r = (GRectangle) obj;
				// All six fields are compared exactly, doubles included, and the attached object
				// by reference.
				return (this.x == r.X) && (this.y == r.Y) && (this.w == r.w) && (this.h == r.h) && (this.sin == r.sin) && (this.cos == r.cos) && (this.myObject == r.myObject);
			}
			else
			{
				return false;
			}
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public void  setLeftTopAt(int x, int y)
		{
			this.X = x;
			this.Y = y;
		}
		
		/// <summary>
		/// Each set...At method inverts a corner formula: P4 is (x - h*sin, y + h*cos), so placing
		/// it at (X, Y) needs x = X + h*sin and y = Y - h*cos.
		/// </summary>
		public void  setLeftBottomAt(int x, int y)
		{
			this.X = (int) (x + System.Math.Round(this.h * this.sin, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.h * this.cos, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setLeftCenterAt(int x, int y)
		{
			this.X = (int) (x + System.Math.Round(this.h * this.sin / 2.0, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.h * this.cos / 2.0, System.MidpointRounding.AwayFromZero));
		}
		
		/// <summary>
		/// P2 is (x + w*cos, y + w*sin), so that offset is subtracted.
		/// </summary>
		public void  setRightTopAt(int x, int y)
		{
			this.X = (int) (x - System.Math.Round(this.w * this.cos, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.w * this.sin, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setCenterTopAt(int x, int y)
		{
			this.X = (int) (x - System.Math.Round(this.w * this.cos / 2.0, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.w * this.sin / 2.0, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setRightBottomAt(int x, int y)
		{
			// P3 lies at (w*cos - h*sin, w*sin + h*cos) from P1; the anchor moves back by that
			// whole offset, rounded once as a sum.
			this.X = (int) (x + System.Math.Round((this.h * this.sin - this.w * this.cos), System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round((this.h * this.cos + this.w * this.sin), System.MidpointRounding.AwayFromZero));
		}
		
		public void  setCenterAt(int x, int y)
		{
			// Half of P3's offset: with w=10, h=4, sin=0.6, cos=0.8 at (0,0), x = round(-2.8) = -3
			// and y = -round(4.6) = -5.
			this.X = (int) (x + System.Math.Round((this.h * this.sin - this.w * this.cos) / 2.0, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round((this.h * this.cos + this.w * this.sin) / 2.0, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setRightCenterAt(int x, int y)
		{
			// Midpoint of the P2-P3 edge: all of w's offset plus half of h's.
			this.X = (int) (x + System.Math.Round(this.h * this.sin / 2.0 - this.w * this.cos, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.h * this.cos / 2.0 + this.w * this.sin, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setCenterBottomAt(int x, int y)
		{
			// Midpoint of the P4-P3 edge: all of h's offset plus half of w's.
			this.X = (int) (x + System.Math.Round(this.h * this.sin - this.w * this.cos / 2.0, System.MidpointRounding.AwayFromZero));
			this.Y = (int) (y - System.Math.Round(this.h * this.cos + this.w * this.sin / 2.0, System.MidpointRounding.AwayFromZero));
		}
		
		public void  setLeftAt(int x1, int y1, int x2, int y2)
		{
			// Each gap is a corner's X minus the value Geometer returns for the line through (x1,
			// y1) and (x2, y2) at that corner's Y; moving x by the smallest gap puts the nearest
			// corner on that value and keeps every other gap at zero or more, while y is
			// untouched.
			int d1 = this.calculateX1() - Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY1());
			int d2 = this.calculateX2() - Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY2());
			int d3 = this.calculateX3() - Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY3());
			int d4 = this.calculateX4() - Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY4());
			int d = System.Math.Min(d1, System.Math.Min(d2, System.Math.Min(d3, d4)));
			this.x -= d;
		}
		
		public void  setRightAt(int x1, int y1, int x2, int y2)
		{
			// Gaps are measured from the corner to the line's value instead, and x grows by the
			// smallest.
			int d1 = Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY1()) - this.calculateX1();
			int d2 = Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY2()) - this.calculateX2();
			int d3 = Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY3()) - this.calculateX3();
			int d4 = Geometer.calculateIntersectionWithHorizontal(x1, y1, x2, y2, this.calculateY4()) - this.calculateX4();
			int d = System.Math.Min(d1, System.Math.Min(d2, System.Math.Min(d3, d4)));
			this.x += d;
		}
		
		public void  setTopAt(int x1, int y1, int x2, int y2)
		{
			// The vertical counterpart: gaps use each corner's Y against Geometer's value at the
			// corner's X, and only y moves.
			int d1 = this.calculateY1() - Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX1());
			int d2 = this.calculateY2() - Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX2());
			int d3 = this.calculateY3() - Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX3());
			int d4 = this.calculateY4() - Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX4());
			int d = System.Math.Min(d1, System.Math.Min(d2, System.Math.Min(d3, d4)));
			this.y -= d;
		}
		
		public void  setBottomAt(int x1, int y1, int x2, int y2)
		{
			int d1 = Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX1()) - this.calculateY1();
			int d2 = Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX2()) - this.calculateY2();
			int d3 = Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX3()) - this.calculateY3();
			int d4 = Geometer.calculateIntersectionWithVertical(x1, y1, x2, y2, this.calculateX4()) - this.calculateY4();
			int d = System.Math.Min(d1, System.Math.Min(d2, System.Math.Min(d3, d4)));
			this.y += d;
		}
		
		public int calculateMaxWidth()
		{
			// When w and h are not negative this equals Right - Left, because rounding half away
			// from zero is symmetric; the example gives 2+8 = 10.
			return (int) (System.Math.Abs(System.Math.Round(this.h * this.sin, System.MidpointRounding.AwayFromZero)) + System.Math.Abs(System.Math.Round(this.w * this.cos, System.MidpointRounding.AwayFromZero)));
		}
		
		public int calculateMaxHeight()
		{
			// The vertical span, built the same way, is 6+3 = 9 in the example.
			return (int) (System.Math.Abs(System.Math.Round(this.w * this.sin, System.MidpointRounding.AwayFromZero)) + System.Math.Abs(System.Math.Round(this.h * this.cos, System.MidpointRounding.AwayFromZero)));
		}
		
		public Rectangle calculateBoundingRectangle()
		{
			// Anchored at the leftmost X and topmost Y, sized by the two spans.
			return new Rectangle(this.Left, this.Top, this.calculateMaxWidth(), this.calculateMaxHeight());
		}
		
		public int calculateX1()
		{
			return this.x;
		}
		
		public int calculateY1()
		{
			return this.y;
		}
		
		public int calculateX2()
		{
			// The corners run P1, P2, P3, P4 around the shape; each offset is rounded before it is
			// added to the anchor, and P3's is rounded as one sum.
			return this.x + (int) System.Math.Round(this.w * this.cos, System.MidpointRounding.AwayFromZero);
		}
		
		public int calculateY2()
		{
			return this.y + (int) System.Math.Round(this.w * this.sin, System.MidpointRounding.AwayFromZero);
		}
		
		public int calculateX3()
		{
			return this.x + (int) System.Math.Round(this.w * this.cos - this.h * this.sin, System.MidpointRounding.AwayFromZero);
		}
		
		public int calculateY3()
		{
			return this.y + (int) System.Math.Round(this.w * this.sin + this.h * this.cos, System.MidpointRounding.AwayFromZero);
		}
		
		public int calculateX4()
		{
			return this.x - (int) System.Math.Round(this.h * this.sin, System.MidpointRounding.AwayFromZero);
		}
		
		public int calculateY4()
		{
			return this.y + (int) System.Math.Round(this.h * this.cos, System.MidpointRounding.AwayFromZero);
		}
		
		public override System.String ToString()
		{
			return "GRectangle(" + this.x + "," + this.y + "," + this.w + "," + this.h + "," + this.sin + "," + this.cos + (this.Object != null?("," + this.Object + ")"):")");
		}
	}
}
