/*
 * Drags one end of an existing link onto a different node. setData takes the grabbed handle and
 * the link, and stores the link's points as the baseline. MouseDown records both end nodes and
 * which end moves. Each MouseMove or MouseDrag past a small threshold asks the subclass for a
 * candidate node, highlights it, recomputes the link through the diagram layout and draws an XOR
 * outline of the changed part. MouseUp passes the result to the subclass's routeLink. The
 * outlineOn flag tracks whether an XOR outline is on screen, so each draw of a set of points must
 * be paired with an erase of the same points.
 */
namespace Elrevia.Together.Diagram.Tools
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Tools;
	using Elrevia.Together.DrawingSurface.Util;

	public abstract class BaseRerouteLinkTool : BaseTool, IAutoScrollClient
	{
		protected bool myChangeDest = true;
		protected Point myDragPoint = Point.Empty;
		protected Point myGluePoint = Point.Empty;

		public BaseRerouteLinkTool() 
		{
			myAutoScroller = new AutoScroller(this);
		}

		public override void setData(params object[] data) 
		{
			// data[0] is the grabbed handle and data[1] the link; the point array taken here is
			// the pre-drag baseline that every outline is diffed against.
			myHandle = data[0] as IHandle;
			myDiagramLink = data[1] as IDLink;
			myDiagramLinkPoints = myDiagramLink.LinkShape.getPointArray();
		}

		public override void MouseDown(MouseEventArgs evt) 
		{
			base.MouseDown(evt);
			if (!myDragStarted) 
			{
				myStartNode = myDiagramLink.Source;
				myEndNode = myDiagramLink.Destination;
				// Only a handle whose Type is exactly "Route_Link_Dest" moves the destination; any
				// other handle moves the source.
				myChangeDest = myHandle.Type == "Route_Link_Dest";
				AutoScrollEnabled = true;
				// Putting the drag point at the anchor makes calculateNewOutlinePoints return null
				// until the pointer actually moves.
				LastActualPoint = Anchor;
			}
		}

		public override void MouseMove(MouseEventArgs evt) 
		{
			base.MouseMove(evt);
			try 
			{
				// Until a drag starts, movement of 5 pixels or less on both axes is ignored: from
				// an anchor at (100,100), a move to (104,103) does nothing and (106,100) starts
				// the drag; after that every move is processed.
				if (myDragStarted || (Math.Abs(evt.X - Anchor.X) > 5 || Math.Abs(evt.Y - Anchor.Y) > 5)) 
				{
					if (!myDragStarted) 
					{
						myDragStarted = true;
					}
					//read node that contains the mouse position
					IDElement n = findSuitableNewNode(evt.X, evt.Y);
					// Drawing the previous outline again with XOR erases it; the draw is forced so
					// the erase happens even when LineIsBeingDrawn is false.
					if (outlineOn)
						drawPolyLine(oldOutlinePoints, true);

					DragPoint = new Point(evt.X, evt.Y);
					GluePoint = defineGluePoint(DragPoint);
					Point[] newOutlinePoints = calculateNewOutlinePoints();
					// highlightNode receives the node from the previous move as the one to clear,
					// so myNewNode is updated only afterwards. The repaint comes before the new
					// outline so that the outline is drawn over the repainted view.
					HighlightUtil.highlightNode(DrawingView as IDView, n, myNewNode);
					DrawingView.repaintImmediately();
					drawPolyLine(newOutlinePoints);
					oldOutlinePoints = newOutlinePoints;
					myNewNode = n;
				}
			} 
			catch (Exception) 
			{
				//nothing
			}
		}

		public override void ScrollValueChanged() 
		{
			// After a scroll the old outline is no longer where it was drawn, so it is marked as
			// off and the next move skips the erase.
			outlineOn = false;
		}
		
		public override void MouseDrag(MouseEventArgs evt) 
		{
			MouseMove(evt);
		}

		public override void MouseUp(MouseEventArgs evt) 
		{
			DragPoint = new Point(evt.X, evt.Y);
			GluePoint = defineGluePoint(DragPoint);
			base.MouseUp(evt);
			if (myDragStarted && myNewNode != null) 
			{
				routeLink();
			}
		}

		public override bool KeyDown(KeyEventArgs evt) 
		{
			base.KeyDown(evt);
			if (evt.KeyCode == Keys.Escape) 
			{
				deactivate();
				return true;
			}
			return false;
		}

		public override void deactivate() 
		{
			Activatable = false;
			AutoScrollEnabled = false;
			if (outlineOn)
				drawPolyLine(oldOutlinePoints);
			oldOutlinePoints = null;
			if (myNewNode != null) 
			{
				HighlightUtil.removeHighlight(DrawingView as IDView, myNewNode);
			}
		}

		public virtual void OnScroll(Point location, Point delta) 
		{
			IDElement n = findSuitableNewNode(location.X, location.Y);
			HighlightUtil.highlightNode(DrawingView as IDView, n, myNewNode);
			myNewNode = n;
			DragPoint = new Point(location.X + delta.X, location.Y + delta.Y);
			if (outlineOn) 
			{
				oldOutlinePoints = calculateNewOutlinePoints();
				drawPolyLine(oldOutlinePoints);
			}
		}

		/// <summary>
		/// calculates the new path for the link that is being changed
		/// </summary>
		/// <returns>the difference between the old and the new links points</returns>
		private Point[] calculateNewOutlinePoints() 
		{
			if (myDragStarted && !myDragPoint.IsEmpty && myDragPoint != Anchor) 
			{
				Point[] pts = this.Diagram.Layout.calculateLink(
				                  myDiagramLink, 
				                  myDragPoint, 
				                  myChangeDest ? myDiagramLink.LinkShape.PointCount-1:0, 1, true);
				if (pts != null)
				    return Geom.getPathsDifference(myDiagramLinkPoints, pts);
			}
			return null;
		}

		protected void drawPolyLine(Point[] points) 
		{
			drawPolyLine(points, false);
		}

		protected void drawPolyLine(Point[] points, bool drawInAnyCase) 
		{
			// Each call toggles outlineOn, even when points is null, so draws and erases of the
			// same points must alternate to keep the flag matching the screen.
			if (!myLineIsBeingDrawn && !drawInAnyCase)
				return;
			
			if (points != null)
				DrawingView.getViewGraphics().DrawXORPolygon(pen, points);
			outlineOn = !outlineOn;
		}

		protected Point GluePoint 
		{
			set 
			{
				myGluePoint = value;
			}
			get 
			{
				return myGluePoint;
			}
		}

		protected Point DragPoint 
		{
			set 
			{
				myDragPoint = value;
			}
			get 
			{
				return myDragPoint;
			}
		}

		protected Point defineGluePoint(Point dragPoint) 
		{
			// The glue point lies on the end that stays fixed: the start node when the destination
			// moves, and the end node otherwise.
			IDElement ce = myChangeDest ? myStartNode : myEndNode;
			return ce.getConnectionPoint(dragPoint);
		}

		protected IDDrawing Diagram 
		{
			get 
			{
				return (DrawingView as IDView).Diagram;
			}
		}

		protected IDElement StartNode 
		{
			get 
			{
				return myStartNode;
			}
		}

		protected IDElement EndNode 
		{
			get 
			{
				return myEndNode;
			}
		}

		protected IDElement ChangedNode 
		{
			get 
			{
				return myChangeDest ? EndNode : StartNode;
			}
		}

		protected bool ChangedDest {
			get 
			{
				return myChangeDest;
			}
		}

		protected IDElement NewNode 
		{
			get 
			{
				return myNewNode;
			}
		}

		protected IDLink Link 
		{
			get 
			{
				return myDiagramLink;
			}
		}

		private bool AutoScrollEnabled 
		{
			get 
			{
				return myAutoScroller.AutoScrollEnabled;
			}
			set 
			{
				myAutoScroller.AutoScrollEnabled = value;
			}
		}

		public virtual Point LastActualPoint 
		{
			get 
			{
				return myDragPoint;
			}
			set 
			{
				myDragPoint = value;
			}
		}

		public bool LineIsBeingDrawn 
		{
			get 
			{
				return myLineIsBeingDrawn;
			}
			set 
			{
				myLineIsBeingDrawn = value;
			}
		}

		Point[] oldOutlinePoints;
		protected IHandle myHandle;
		protected IDLink myDiagramLink;
		Point[] myDiagramLinkPoints;
		AutoScroller myAutoScroller;
		protected bool myDragStarted;

		protected IDElement myStartNode;
		protected IDElement myEndNode;
		protected IDElement myNewNode;
		protected Pen pen = new Pen(Color.Black);
		bool myLineIsBeingDrawn = true;
		bool outlineOn;

		protected abstract IDElement findSuitableNewNode(int x, int y);
		protected abstract void routeLink();
	}
}
