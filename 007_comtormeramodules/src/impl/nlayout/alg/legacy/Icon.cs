using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service.layout;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	/// <summary>
	/// Label or marker placed along an edge; equality is by reference only, so two icons with the
	/// same geometry are still distinct.
	/// </summary>
	public class Icon : GRectangle, LayoutIcon, Processible
	{
		
		public virtual bool Directed
		{
			get
			{
				return directedFlag;
			}
			set
			{
				directedFlag = value;
			}
		}
		
		public virtual bool Grouped
		{
			get
			{
				return myGroupedFlag;
			}
			set
			{
				myGroupedFlag = value;
			}
		}
		
		public virtual int HorPos
		{
			get
			{
				return horPos;
			}
			set
			{
				horPos = value;
			}
		}
		
		public virtual int VertPos
		{
			get
			{
				return vertPos;
			}
			set
			{
				vertPos = value;
			}
		}
		
		public virtual int IconsDistCorrection
		{
			get
			{
				return myIconsDistCorrection;
			}
			set
			{
				myIconsDistCorrection = value;
			}
		}
		
		public virtual bool Selected
		{
			get
			{
				return mySelectionFlag;
			}
			set
			{
				mySelectionFlag = value;
			}
		}
		
		/// <summary>
		/// Unit sine of the direction from point Segment+1 back to point Segment of the parent
		/// edge; a zero-length segment yields 0 so the icon stays unrotated.
		/// </summary>
		public virtual double DirectedSin
		{
			get
			{
				Point p1 = myParent.getPointAt(mySegment + 1);
				Point p2 = myParent.getPointAt(mySegment);
				int dx = (p2.X - p1.X);
				int dy = (p2.Y - p1.Y);
				if ((dx == 0) && (dy == 0))
					return (double) 0.0f;
				 
				double len = System.Math.Sqrt((double) (dx * dx + dy * dy));
				return dy / len;
			}
			
		}
		
		/// <summary>
		/// Unit cosine for the same direction as DirectedSin; a zero-length segment yields 1,
		/// pairing with sin 0 as "no rotation".
		/// </summary>
		public virtual double DirectedCos
		{
			get
			{
				Point p1 = myParent.getPointAt(mySegment + 1);
				Point p2 = myParent.getPointAt(mySegment);
				int dx = (p2.X - p1.X);
				int dy = (p2.Y - p1.Y);
				if ((dx == 0) && (dy == 0))
					return (double) 1.0f;
				
				double len = System.Math.Sqrt((double) (dx * dx + dy * dy));
				return dx / len;
			}
			
		}
		
		public virtual object UserObject
		{
			get
			{
				return myUserObject;
			}
			
			set
			{
				myUserObject = value;
			}
			
		}
		
		public virtual bool Processed
		{
			get
			{
				return myProcessedFlag;
			}
			
		}
		
		public virtual EdgeL Parent
		{
			get
			{
				return myParent;
			}
			
			set
			{
				myParent = value;
			}
			
		}
		
		public virtual int Segment
		{
			get
			{
				return mySegment;
			}
			
			set
			{
				mySegment = value;
			}
			
		}
		
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Near the source/destination node.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// In the middle of the edge.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Above-left the vertex.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Under-left the vertex.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Above-right the  vertex.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Under-right the  vertex.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// Aside the vertex.
		/// Position of icon when icon and vertex has the same X coordinate:
		/// On the vertex.
		public const int NearSrcPos = 1;
		/// <summary>
		/// HorPos values: where along the edge the icon sits.
		/// </summary>
		public const int NearDstPos = 2;
		public const int MediumPos = 3;
		public const int HorPosMedium = MediumPos;
		
		/// <summary>
		/// VertPos values: where the icon sits relative to the edge line.
		/// </summary>
		public const int AboveLeftPos = 10;
		public const int UnderLeftPos = 11;
		public const int AboveRightPos = 12;
		public const int UnderRightPos = 13;
		public const int AsidePos = 14;
		public const int OnPos = 15;
		
		/// <summary>
		/// AbovePos and UnderPos share the values of AboveLeftPos and UnderRightPos, so a switch on
		/// VertPos cannot tell them apart.
		/// </summary>
		public const int AbovePos = 10;
		public const int UnderPos = 13;
		
		public System.String myDebugName = "";
		
		
		/// <summary>
		/// The icon registers itself as its own rectangle object.
		/// </summary>
		public Icon():base(0, 0, 0, 0, 0, 0, null)
		{
			Object = this;
		}
		
		public LayoutPoint getBasePoint()
		{
			return myBasePoint;
		}
		
		public LayoutPoint getInnerVector()
		{
			return myInnerVector;
		}
		
		public void  process()
		{
			myProcessedFlag = true;
		}
		
		public void  unprocess()
		{
			myProcessedFlag = false;
		}
		
		public override bool Equals(System.Object obj)
		{
			return obj == this;
		}
		
		public void  setBasePoint(Point p)
		{
			myBasePoint = p;
		}
		
		public void  setInnerVector(Point v)
		{
			myInnerVector = v;
		}
		
		public void  setInnerVector(int x, int y)
		{
			myInnerVector = new Point(x, y);
		}
		
		/// <summary>
		/// For a line from p1 to p2, e.g. (0,0) to (3,4): len 5, Sin 0.8, Cos 0.6. Undirected icons
		/// and zero-length lines always get Sin 0, Cos 1.
		/// </summary>
		public void  setSinCosForLine(Point p1, Point p2)
		{
			if (Directed)
			{
				int dx = (p2.X - p1.X);
				int dy = (p2.Y - p1.Y);
				if ((dx == 0) && (dy == 0))
				{
					Sin = (double) 0.0f;
					Cos = (double) 1.0f;
				}
				else
				{
					double len = System.Math.Sqrt((double) ((dx) * (dx) + (dy) * (dy)));
					Sin = (double) (dy / len);
					Cos = (double) (dx / len);
				}
			}
			else
			{
				Sin = 0;
				Cos = (double) 1.0f;
			}
		}
		
		/// <summary>
		/// The base point moves with the rectangle so the anchor stays aligned with the icon.
		/// </summary>
		public override void  shift(int dx, int dy)
		{
			base.shift(dx, dy);
			if (myBasePoint != null)
			{
				myBasePoint.shift(dx, dy);
			}
		}
		
		/// <summary>
		/// Swaps the X and Y axes. Undirected icons swap position and size; directed icons keep
		/// their size, offset their origin by the height along the rotated axis, and swap Sin with
		/// Cos.
		/// </summary>
		public override void  transponate()
		{
			int ox = X;
			int oy = Y;
			int ow = Width;
			int oh = Height;
			
			if (!Directed)
			{
				X = oy;
				Y = ox;
				Width = oh;
				Height = ow;
			}
			else
			{
				double sin = Sin;
				double cos = Cos;
				X = ((int) System.Math.Round(oy + oh * cos, System.MidpointRounding.AwayFromZero));
				Y = ((int) System.Math.Round(ox - oh * sin, System.MidpointRounding.AwayFromZero));
				Sin = cos;
				Cos = sin;
			}
			
			// The base point and inner vector are transposed too, so every part of the icon stays
			// in the same coordinate frame.
			if (myBasePoint != null)
			{
				myBasePoint.transponate();
			}
			
			if (myInnerVector != null)
			{
				myInnerVector.transponate();
			}
		}
		
		
		public override System.String ToString()
		{
			return "icon " + myDebugName;
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		private System.Object myUserObject;
		private bool myProcessedFlag;
		
		private bool directedFlag;
		private int horPos;
		private int vertPos;
		private int myIconsDistCorrection;
		private bool myGroupedFlag;
		
		private bool mySelectionFlag;
		
		private Point myBasePoint;
		private Point myInnerVector;
		private EdgeL myParent;
		private int mySegment;
	}
}
