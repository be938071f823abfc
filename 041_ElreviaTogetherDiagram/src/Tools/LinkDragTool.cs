/*
 * Drags either one link point, when a LazyLinkHandle is given, or a whole segment of a link. The
 * diagram layout computes each new point set from the drag, an XOR outline shows it during the
 * drag, and moveElements writes the points back to the link shape.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Tools
{
	/// <summary>
	/// Handles dragging the points of a link
	/// </summary>
	public class LinkDragTool : BaseDragTool
	{
		private Point[] links;
		private int changedPointIndex;
		private IDLink diagramLink;
		/// <summary>
		/// This copy of the points before the drag lets point mode outline only the changed part.
		/// </summary>
		private Point[] _links;
		private int INSERT_POINT = 2;
		/// <summary>
		/// This is 1 for point drags and 2 for segment drags, as set in setData.
		/// </summary>
		private int UPDATE_POINT = 2;

		public LinkDragTool() : base() 
		{
		}

		public override void setData(params object[] data) 
		{
			LazyLinkHandle ll = data[0] as LazyLinkHandle;
			diagramLink = data[1] as IDLink;
			if (diagramLink.LinkShape == null)
				return;
			links = diagramLink.LinkShape.getPointArray();
			_links = links.Clone() as Point[];
			if (ll != null) 
			{
				UPDATE_POINT = 1;
				changedPointIndex = ll.Index;
			}
			else 
			{
				UPDATE_POINT = 2;
			}
			INSERT_POINT = UPDATE_POINT;
		}

		public override void MouseDown(MouseEventArgs evt) 
		{
			base.MouseDown(evt);
			if (links == null)
				return;
			// This picks the segment within 3 pixels of the press; when several qualify, the last
			// one wins.
			for (int i = 0; i < links.Length - 1; i++) 
			{
				if (Geom.DistanceFromSegmentToPoint(links[i], links[i+1], Anchor) < 3) 
				{
					changedPointIndex = i;
				}
			}
		}

		protected override void moveElements(params object[] data)
		{
			if (diagramLink.LinkShape == null)
				return;
			diagramLink.LinkShape.setPoints(links);
		}
		
		protected override void drawOutlines(Point delta) 
		{
			Point[] newPoints = null;
			// A segment drag first tries a vertical-only shift, then a horizontal-only one. If
			// neither yields a result whose end points differ from the current link, it falls back
			// to mode 0 with the full pointer position.
			if (UPDATE_POINT == 2) 
			{
				INSERT_POINT = 2;
				Point p = LastPoint;
				if(p.Y != Anchor.Y) 
				{
					newPoints = this.Diagram.Layout.calculateLink(diagramLink, 
					            new Point(0, this.LastPoint.Y - Anchor.Y), 
					            changedPointIndex, 
					            INSERT_POINT, false);
				}
				
				//if link type does not support insertion remove alignment
				if (newPoints == null || equalLinks(newPoints, diagramLink.LinkShape.getPointArray())) 
				{
					Point p1 = LastPoint;
					if(p1.X != Anchor.X) 
					{
						newPoints = this.Diagram.Layout.calculateLink(diagramLink, new Point(
						                LastPoint.X - Anchor.X, 0), changedPointIndex, INSERT_POINT,
						            false);
					}
					
					if (newPoints == null || equalLinks(newPoints, diagramLink.LinkShape.getPointArray())) 
					{
						INSERT_POINT = 0;
						newPoints = this.Diagram.Layout.calculateLink(diagramLink, 
						                                              LastPoint, changedPointIndex, INSERT_POINT, true);
					}
				}
			} 
			else 
			{
				newPoints = this.Diagram.Layout.calculateLink(diagramLink, LastPoint, 
				                                              changedPointIndex, INSERT_POINT, true);
			}
			if (newPoints != null) 
			{
				links = newPoints;
			}
			drawOutline();
			IsOutlinesDrawn = true;
		}

		protected override void clearOutlines() 
		{
			if (IsOutlinesDrawn) 
			{
				drawOutline();
				IsOutlinesDrawn = false;
			}
		}

		/// <summary>
		/// Only the first and last points are compared, so results that differ only in inner points
		/// count as equal.
		/// </summary>
		private bool equalLinks(Point[] p1, Point[] p2) 
		{
			return p1[0] == p2[0] && p1[p1.Length - 1] == p2[p2.Length - 1];
		}

		protected virtual void drawOutline() 
		{
			if (links != null)
			{
				// Mode 2 draws the whole path; other modes draw only the part that differs from
				// the pre-drag points. Drawing the same path twice with XOR erases it, and
				// clearOutlines relies on that.
				Point[] path = (INSERT_POINT == 2) ? links : Geom.getPathsDifference(_links, links);
				if (path != null)
					base.DrawingView.getViewGraphics().DrawXORPolygon(MovedPen, path);
			}
		}
	}
}
