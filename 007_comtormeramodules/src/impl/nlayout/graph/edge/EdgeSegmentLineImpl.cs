using System.Drawing;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph.edge;

using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
namespace com.tormera.modules.impl.nlayout.graph.edge
	{
	public class EdgeSegmentLineImpl : EdgeSegmentImpl, EdgeSegmentLine
		{
		public override bool Valid
			{
			get
				{
				// Point.Empty means unset, so an end placed exactly at (0,0) also counts as
				// invalid.
				return !myOutPoint.IsEmpty && !myInPoint.IsEmpty;
				}
			}
		
		private Point myOutPoint;
		private Point myInPoint;
		
		/// <returns> true if the lineSegment is valid and its constructing 
		/// points have equal x values, false otherwise.
		/// </returns>
		public virtual bool Vertical
			{
			get
				{
				if (!Valid)
					{
					return false;
					}
				return myOutPoint.X == myInPoint.X;
				}
			}
		
		/// <returns> true if the lineSegment is valid and its constructing 
		/// points have equal y values, false otherwise.
		/// </returns>
		public virtual bool Horizontal
			{
			get
				{
				if (!Valid)
					{
					return false;
					}
				return myOutPoint.Y == myInPoint.Y;
				}
			}
		
		public override EdgeSegment Template
			{
			get
				{
				// A template has both ends unset and is therefore invalid until scan fills it.
				return new EdgeSegmentLineImpl(
					Point.Empty, Point.Empty);
				}
			}
		
		public override EdgeSegment Copy
			{
			get
				{
				return new EdgeSegmentLineImpl(myOutPoint, myInPoint);
				}
			}

        public EdgeSegmentLineImpl() : base(LINE)
			{
			}

        /// <param name="outPoint">the start point (out relative to edge) 
        /// @param ounPont the end point
        /// </param>
        public EdgeSegmentLineImpl(Point outPoint, Point inPoint) : this()
			{
			// Parameter order is out then in, which matches the direction of the edge.
			myInPoint = inPoint;
			myOutPoint = outPoint;
			}

        public virtual Point OutPoint
            {
            get
                {
                return myOutPoint;
                }
            set
                {
                myOutPoint = value;
                }
            }

        public virtual Point InPoint
            {
            get
                {
                return myInPoint;
                }
            set
                {
                myInPoint = value;
                }
            }

        /// <param name="point">Point
        /// </param>
        /// <returns> true if point deals with ends, false otherwise
        /// </returns>
        public virtual bool pointDealsWithEnds(Point point)
			{
			if (point.IsEmpty)
				{
				return false;
				}
			if (point.Equals(myOutPoint))
				{
				return true;
				}
			if (point.Equals(myInPoint))
				{
				return true;
				}
			return false;
			}
		
        /// <returns> a rectangle containing the Line segment, Empty if segment is invalid
        /// </returns>
        public override System.Drawing.Rectangle getBoundsTo(System.Drawing.Rectangle storage)
			{
			if (!Valid)
				{
				return Rectangle.Empty;
				}
			// A copy of storage is filled and returned, its size reset to empty before
			// the in point is added.
			storage.Location = new Point(myOutPoint.X, myOutPoint.Y);
			storage.Size = Size.Empty;
			SupportClass.RectangleSupport.AddPointToRectangle(ref storage, myInPoint);
			return storage;
			}
		
        /// <returns> if segment intersects with the given rectangle (line style)
        /// </returns>
        public override bool intersectsWithRectangle(Rectangle rect)
			{
			return PlaneSegment.intersecrsWithRect(rect, myOutPoint, myInPoint);
			}
		
		//  PARALEL TRANSLATIONS
		public override void applyParallelTranslation(Point moveVector)
			{
			// Unset ends stay Point.Empty and are not moved. A move that lands on (0,0) makes an
			// end read as unset.
			if (!myInPoint.IsEmpty)
				{
				myInPoint.X = myInPoint.X + moveVector.X;
				myInPoint.Y = myInPoint.Y + moveVector.Y;
				}
			if (!myOutPoint.IsEmpty)
				{
				myOutPoint.X = myOutPoint.X + moveVector.X;
				myOutPoint.Y = myOutPoint.Y + moveVector.Y;
				}
			}
		
		/// <summary>scan the template segment - see EgdeSegment </summary>
		public override bool scan(EdgeSegment segment)
			{
			bool result = base.scan(segment);
			if (!result)
				{
				return false;
				}
			EdgeSegmentLine line = (EdgeSegmentLine)segment;
			// The points are copied from the template, which overwrites this segment's geometry.
			InPoint = line.InPoint;
			OutPoint = line.OutPoint;
			return true;
			}

        public override void paint(GraphicsUtil.Graphics g)
			{
			paint(g, 1.0, 1.0, true, Point.Empty);
			} // end of paint

		/// <param name="offset">it is additional shift - may be Point.Empty        
		/// @param withText
		/// @param yPropertion
		/// @param xProportion
		/// @param g
		/// 
		/// </param>
		public override void paint(
            GraphicsUtil.Graphics g, 
            double xProportion, 
            double yProportion, 
            bool withText,
			Point offset)
			{
			// Nothing is drawn while either end is unset.
			if (myInPoint.IsEmpty || myOutPoint.IsEmpty)
				{
				return ;
				}
			
			int outX = (int) ((myOutPoint.X + 
                              ((offset.IsEmpty) ? 0 : offset.X)) * xProportion);
			int inX = (int) ((myInPoint.X   + 
                              ((offset.IsEmpty) ? 0 : offset.X)) * xProportion);
			int outY = (int) ((myOutPoint.Y + 
                               ((offset.IsEmpty) ? 0 : offset.Y)) * yProportion);
			int inY = (int) ((myInPoint.Y   + 
                              ((offset.IsEmpty) ? 0 : offset.Y)) * yProportion);
			
			g.drawLine(outX, outY, inX, inY);
			
			GraphicsUtil.Color oldColor = g.Color;
			g.Color = GraphicsUtil.Color.red;
			g.drawRect(outX, outY, 1, 1);
			g.drawRect(inX, inY, 1, 1);
			
			// Coordinate labels are drawn only when the scale is above 0.8 on both axes, so that
			// text does not clutter shrunken views.
			if (xProportion > 0.8 && yProportion > 0.8)
				{
				if (withText) 
					{
					g.Font = new GraphicsUtil.Font(
						"Serif", 0, 9);
					g.Color = GraphicsUtil.Color.blue;
					g.drawString(myOutPoint.X + ","
                                 + myOutPoint.Y, outX - 10, outY -  3);
					g.drawString(myInPoint.X  + ","
                                 + myInPoint.Y, inX  - 10, inY  -  3);
					}
				}
			
			// return the old color
			g.Color = oldColor;
			}

        public override string ToString()
			{
			string typeOfSegment = null;
			typeOfSegment = "Line: ";
			string outString = null;
			if (myOutPoint.IsEmpty)
				{
				outString = "null";
				}
			else
				{
				outString = "(" + myOutPoint.X + "," + myOutPoint.Y + ")";
				}
			string inString = null;
			if (myInPoint.IsEmpty)
				{
				inString = "null";
				}
			else
				{
				inString = "(" + myInPoint.X  + "," + myInPoint.Y  + ")";
				}
			return typeOfSegment + outString + " -> " + inString;
			} // end of toString
		}
	}
