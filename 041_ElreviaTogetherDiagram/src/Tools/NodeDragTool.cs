/*
 * Drags one or more diagram nodes. setData records the dragged elements and their display boxes,
 * and getInitPoint and adjustPoint snap the boxes' top-left corner to the grid while keeping the
 * mouse's grip offset. drawOutlines and clearOutlines XOR-draw the moving outlines, and
 * moveElements applies the translation to movable elements. During the drag,
 * findAndHighlightParentNode highlights a candidate parent other than the current one. When the
 * Diagram_Manual_Ordering option is on and all dragged elements are fixed children of one
 * container, ManualOrderingHelper shows a red insertion line and, at drop, reorders the container
 * instead of moving the elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Tools
{
	public class NodeDragTool : BaseDragTool
	{
		/// <summary>
		/// Offset from the first dragged box's top-left corner to the mouse press. Snapping works
		/// on the corner and adds this offset back, so the cursor keeps its grip point.
		/// </summary>
		protected Point myDeltaPoint = Point.Empty;

        /// <summary> 
        /// the node about to become the parent of the dragged nodes
        /// </summary>
        private IDElement myFutureParent = null;

        /// <summary> 
        /// the owner of the node being dragged
        /// </summary>
        private IDElement myCurrentParent = null;

        /// <summary> 
        /// parent node being highlighted
        /// </summary>
        private IDElement myHighlightedNode = null;

        /// <summary> 
        /// a collection of bounds recorded for moving / resizing 
        /// </summary>
        IList myNodesBounds = null;

        /// <summary> 
        /// a collection of diagram elements affected by the move operation 
        /// </summary>
        private IList myElements = null;

        //manual ordering stuff:
        /// <summary> 
        /// the class responsible for manual ordering 
        /// </summary>
        private ManualOrderingHelper myManualOrderingHelper = null;
		
        /// <summary> 
        /// constructor
        /// </summary>
        public NodeDragTool() : base()
        {
        }

        /// <summary> 
        /// initialization
        /// </summary>
        /// <param name="data">parameter list</param>
        public override void setData(params object[] data)
        {
            // Both lists are rebuilt on each setData call. myNodesBounds holds one Rectangle for
            // each dragged IDNode in collection order, and its first entry anchors grid snapping.
            myNodesBounds = new ArrayList();
            this.Elements = new ArrayList();

            IEnumerator en;
            IDElement curr;
            IDElement de;
            IDElement dn;
            // data[0] is either a collection of elements or a single element; for a single element
            // only its display box is recorded.
            if(data[0] is ICollection)
            {
                en = ((ICollection)data[0]).GetEnumerator();
                while (en.MoveNext())
                {
                    curr = en.Current as IDElement;
                    this.Elements.Add(curr);
                    if (curr is IDNode)
                    {
                        // Only nodes get outline rectangles; other elements are kept in Elements
                        // without an outline.
                        myNodesBounds.Add(((IVisibleObject)curr).DisplayBox);
                    }
                }

                if (this.Elements.Count > 0)
                {
                    de = this.Elements[0] as IDElement;
                    // The first element's parent stands for the whole selection when deciding
                    // whether a drop target is the current parent.
                    this.CurrentParent = de.Parent;
                }
            }
            else if (data[0] is IDElement)
            {
                dn = (IDElement)data[0];
                myNodesBounds.Add(((IVisibleObject)dn).DisplayBox);
            }
            // Manual ordering needs the option to exist and be true, and findContainer must find
            // one shared container; otherwise no helper is created here.
            bool enabled = false;
            if (this.Diagram.containsOption("Diagram_Manual_Ordering"))
            {
                enabled = (bool)this.Diagram.getOption("Diagram_Manual_Ordering");
            }
            if(enabled)
            {
                ILayoutableDiagramElementContainer orderedContainer;            
                if ((orderedContainer = NodeDragTool.findContainer(myElements)) != null)
                {
                    myManualOrderingHelper = new ManualOrderingHelper(this, this.Diagram, myElements, orderedContainer);
                }
            }
        }

        /// <summary> 
        /// gets the top-left point of dragged rectangles
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        protected override Point getInitPoint(int x, int y)
        {
            // When no bounds were recorded or snapping is off, the base class picks the start
            // point.
            if (myNodesBounds.Count > 0)
            {
                Rectangle myStartSelection = (Rectangle) myNodesBounds[0];
                // delta between mouse press and node(s) top-left point
                myDeltaPoint = new Point(x - myStartSelection.X,
                    y - myStartSelection.Y);

                if(this.Diagram.SnapToGrid)
                {
                    // Example: a box at (13,27) pressed at (20,30) gives a delta of (7,3). If the
                    // grid point returned is (10,30), every box shifts by (-3,3) and the start
                    // point becomes (17,33).
                    Point gridSnap = 
                        this.Diagram.getNearestGridPoint(myStartSelection.X, myStartSelection.Y);

                    this.adjustRects(gridSnap.X - myStartSelection.X,
                        gridSnap.Y - myStartSelection.Y);

                    return new Point(gridSnap.X + myDeltaPoint.X,
                        gridSnap.Y + myDeltaPoint.Y);
                }
            }
			
            return base.getInitPoint(x, y);
        }

        /// <summary> 
        /// adjusts all points of all rectangles together with current node(s) top-left point
        /// </summary>
        protected override Point adjustPoint(int x, int y)
        {
            if (this.Diagram.SnapToGrid)
            {
                // Snaps the would-be top-left corner (mouse minus delta), not the mouse itself, so
                // outline corners land on grid points. With a delta of (7,3), a mouse at (44,51)
                // snaps the corner (37,48) and then adds the delta back.
                Point snapped = 
                    this.Diagram.getNearestGridPoint(x - myDeltaPoint.X,
                    y - myDeltaPoint.Y);

                return new Point(
                    snapped.X + myDeltaPoint.X,
                    snapped.Y + myDeltaPoint.Y);
            }
            
            return base.adjustPoint(x, y);
        }

        protected override void findAndHighlightParentNode(int x, int y)
        {
            // Exceptions from the lookup or the highlighting are swallowed, and the drag goes on.
            try
            {
                IDElement de = findSuitableParentNode(x, y);
                // Hovering over the current parent without Control alone clears the future parent,
                // removes the highlight and shows the move cursor. With Control alone held, the
                // current parent is treated as a new target.
                if (de != null && de == this.CurrentParent
                    && Control.ModifierKeys != Keys.Control)
                {
                    myFutureParent = null;
                    highlightOnCurrentParentFound(x, y);
                    this.DrawingView.Cursor = Cursors.SizeAll;
                }
                else
                {
                    // de may be null here, which clears the future parent; highlightNode also
                    // receives the node highlighted before.
                    myFutureParent = de;
                    highlightOnFutureParentFound(x, y);
                }
            }
            catch (Exception)
            {
            }
        }

        protected virtual void highlightOnCurrentParentFound(int x, int y)
        {
            HighlightUtil.removeHighlight(this.DrawingView as IDView, this.HighlightedNode);
            this.HighlightedNode = null;
        }

        protected virtual void highlightOnFutureParentFound(int x, int y)
        {
            HighlightUtil.highlightNode(this.DrawingView as IDView, myFutureParent, this.HighlightedNode);
            this.HighlightedNode = myFutureParent;
        }

        /// <summary> 
        /// finds a diagram node under the given pixel which has at least one dragged node's kind in its boundaries
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        protected virtual IDElement findSuitableParentNode(int x, int y)
        {
            IDDrawing dg = this.Diagram;
            int ix = x;
            int iy = y;

            // Links are skipped and canCreateNode is passed as a further checker. The base
            // canCreateNode returns false for every shape, so overrides decide which shapes are
            // acceptable parents.
            IDElement element = dg.findElement(ix, iy, 
                SkipLink.Checker,
                new ApplicableShape(this.canCreateNode)
                );
            return element;
        }

        protected virtual bool canCreateNode(IShape shape)
        {
            return false;
        }

        /// <summary> 
        /// update each node's top-left point
        /// </summary>
        /// <param name="data">[0] translation point</param>
        protected override void moveElements(params object[] data)
        {
            // A successful reorder replaces the move, and the translation is not applied.
            if (myManualOrderingHelper != null)
            {
                if (myManualOrderingHelper.doOrdering())
                {
                    //ordering happened - skip normal dragging
                    return;
                }
            }
            Point translation = (Point)data[0];
            foreach (IDElement de in this.Elements)
            {
                // Elements that are not movable stay in place; moved ones get UserLocation set to
                // true before moveBy.
                if (de.Movable)
                {
                    de.UserLocation = true;
                    ((IVisibleObject)de).moveBy(translation);
                }
            }
        }

        /// <summary> 
        /// cut-and-paste operation is unavailable
        /// </summary>
        protected override bool isDoCutAndPaste()
        {
            return false;
        }

        /// <summary> 
        /// copy-and-paste operation is unavailable
        /// </summary>
        protected override bool isDoCopyAndPaste()
        {
            return false;
        }

        /// <summary>
        /// ManualOrderingHelper calls this with the complete new order of the container; the base
        /// implementation is empty.
        /// </summary>
        protected internal virtual void SaveOrdering(IList newOrdering)
        {
            //this method exists only for being overridden
        }

        public override void deactivate()
        {
            base.deactivate();
            // Removes any parent highlight left over from the drag once the base has deactivated.
            HighlightUtil.removeHighlight(this.DrawingView as IDView, this.myHighlightedNode);
        }

        #region Rubber
        /// <summary> 
        /// adjusts node's bounds on dx and dy
        /// </summary>
        /// <param name="deltaX">delta on x axis</param>
        /// <param name="deltaY">delta on y axis</param>
        protected virtual void adjustRects(int deltaX, int deltaY)
        {
            // Shifts the stored boxes in place; getInitPoint uses this so the outlines start on
            // the grid.
            for (int i = 0; i < myNodesBounds.Count; i++)
            {
                Rectangle rec = ((Rectangle)myNodesBounds[i]);
                rec = new Rectangle(new Point(rec.X + deltaX,rec.Y + deltaY), rec.Size);
                myNodesBounds[i] = rec;
            }
        }
		
        /// <summary> 
        /// paints given figures as outlines
        /// </summary>
        /// <param name="delta">movement</param>
        protected override void drawOutlines(Point delta)
        {
            // Each box is XOR-drawn at its shifted position and stored back, so myNodesBounds
            // holds the outlines now on screen and clearOutlines can erase them by drawing the
            // same rectangles again.
            for (int i = 0; i < myNodesBounds.Count; i++)
            {
                Rectangle rec = ((Rectangle)myNodesBounds[i]);
                rec = new Rectangle(new Point(rec.X + delta.X,
                    rec.Y + delta.Y),
                    rec.Size);
                drawOutline(rec);
                myNodesBounds[i] = rec;
            }
            this.IsOutlinesDrawn = true;
        }

        /// <summary> 
        /// clears drawed outlines representing the moved node on the diagram
        /// </summary>
        protected override void clearOutlines()
        {
            if (this.IsOutlinesDrawn)
            {
                for (int i = 0; i < myNodesBounds.Count; i++)
                {
                    // Drawing the same rectangle a second time with XOR restores the pixels
                    // underneath.
                    this.drawOutline((Rectangle)myNodesBounds[i]);
                }
                this.IsOutlinesDrawn = false;
            }
        }

        private void drawOutline(Rectangle myRect)
        {
            DrawingView.getViewGraphics().DrawXORRectangle(this.MovedPen, myRect);
        }

        #endregion

        #region Manual Ordering

        protected override void drawAdditions(Point delta)
        {
            // The insertion line is shown only while no future parent is set.
            if (myFutureParent == null && myManualOrderingHelper != null)
            {
                myManualOrderingHelper.drawIndication(this.LastActualPoint);
            }
        }

        protected override void clearAdditions()
        {
            if (myManualOrderingHelper != null)
            {
                myManualOrderingHelper.clearIndication();
            }
        }

        #endregion

        #region Getters & Setters

        protected IDElement CurrentParent
        {
            get
            {
                return myCurrentParent;
            }
            set
            {
                myCurrentParent = value;
            }
        }

        protected IDElement FutureParent
        {
            get
            {
                return myFutureParent;
            }
            set
            {
                myFutureParent = value;
            }
        }

        protected IDElement HighlightedNode
        {
            get
            {
                return myHighlightedNode;
            }
            set
            {
                myHighlightedNode = value;
            }
        }


        protected IList Elements
        {
            get
            {
                return myElements;
            }
            set
            {
                myElements = value;
            }
        }

        #endregion


        #region private methods
                
        private void updateLinkPoints(IDLink diagLink, Point delta)
        {
            Point[] points = diagLink.LinkShape.getPointArray();
            foreach (Point point in points)
            {
                point.Offset(delta.X, delta.Y);
            }

            diagLink.LinkShape.setPoints(points);
        }


        /// <summary>
        /// Returns the one container shared by all elements. It returns null if any element is
        /// Movable, if a container is flagged ContainerFree, if the elements sit in different
        /// containers, or if the list is empty.
        /// </summary>
        private static ILayoutableDiagramElementContainer findContainer(System.Collections.IList list)
        {
            ILayoutableDiagramElementContainer container = null;
            foreach (IDElement element in list)
            {
                if(element.Movable)
                {
                    container = null;
					break;
                }
                ILayoutableDiagramElementContainer parentContainer = element.Parent.ElementContainer.getDiagramElementContainer(element);
                if (parentContainer.ShapeContainer[LCFlags.ContainerFree])
                {
                    container = null;
                    break;
                }
                if (container == null)
                {
                    container = parentContainer;
                }
                else if(container != parentContainer)
                {
                    container = null;
                    break;
                }
            }
            return container;                
        }

        #endregion

	}

	/// <summary>
	/// Works out where dragged elements would be inserted in a container's order, draws that as a
	/// line, and rebuilds the order at drop time. myIndicatingElement and myPutAfter carry the
	/// result of the last drawIndication into doOrdering.
	/// </summary>
	internal class ManualOrderingHelper
	{
	    internal ManualOrderingHelper(NodeDragTool tool, IDDrawing diagram, IList draggedElements, ILayoutableDiagramElementContainer orderedContainer)
	    {
	        myTool = tool;
	        myDiagram = diagram;
	        myDraggedElements = draggedElements;
	        myOrderedContainer = orderedContainer;
	        myPen = new Pen(Color.Red, 3f);
	    }

	    /// <summary>
	    /// tries to perform manual ordering
	    /// </summary>
	    /// <returns>true if ordering happened</returns>
	    internal bool doOrdering()
	    {
	        // If the last drawIndication found no slot, there is no ordering and the caller moves
	        // the nodes normally.
	        if (myIndicatingElement == null)
	        {
	            return false;
	        }
			System.Collections.ArrayList newOrdering = new System.Collections.ArrayList();
	        System.Collections.ArrayList currentOrdering = new System.Collections.ArrayList(myOrderedContainer.getDiagramElements());
	        System.Collections.ArrayList dragged = new System.Collections.ArrayList(myDraggedElements);
	        // Sorts the dragged elements by their index in the container (IndexOf gives -1 for
	        // elements outside it), so the block keeps their current relative order.
	        SortUtil.StableSort(dragged, new OrderComparer(currentOrdering));
	        IDElement parent = ((IDElement) dragged[0]).Parent;
	        // Example: order [A,B,C,D], dragged [D,B] sorted to [B,D], indicated C with myPutAfter
	        // true gives [A,B,D,C].
	        foreach (IDElement current in currentOrdering)
	        {
	            if (current == myIndicatingElement)
	            {
	                // When myPutAfter is true the dragged block goes before the indicated element,
	                // and when false after it. An indicated element that is itself dragged appears
	                // only inside the block.
	                if (myPutAfter)
	                {
						newOrdering.AddRange(dragged);
						if (!dragged.Contains(current))
						{
	                    	newOrdering.Add(current);
						}
	                }
	                else
	                {
						if (!dragged.Contains(current))
						{
	                    	newOrdering.Add(current);
						}
	                    newOrdering.AddRange(dragged);
	                }
	            }
	            else if (!dragged.Contains(current))
	            {
	                newOrdering.Add(current);
	            }
	        }
	        myTool.SaveOrdering(newOrdering);
	        // Calls setContainerOrdered on the first dragged element's parent, passing that
	        // element and true.
	        parent.setContainerOrdered((IDElement)dragged[0], true);
	        return true;
	    }

	    internal void drawIndication(Point p)
	    {
	        // Reset on each call, so a point outside every zone leaves no indicated element and
	        // draws nothing.
	        myIndicatingElement = null;
	        myPutAfter = true;
	        int shapeCount = myOrderedContainer.ShapeContainer.ShapeCount;
			Rectangle lastRect = Rectangle.Empty;
	        for (int i = 0; i < shapeCount; i++)
	        {
	            IDElement node = (IDElement)myOrderedContainer.ShapeContainer.getShapeAt(i);
	            Rectangle rect = node.DisplayBox;
	            // The first zone is the node's box shifted up by half its height, centred on its
	            // top edge. Each later zone runs from the previous zone's bottom to this shifted
	            // box's bottom, so the zones have no gaps. Nodes spanning y 0-20 and 30-50 give
	            // zones -10..10 and 10..40.
	            rect.Offset(0, -rect.Height/2);
				if (i > 0)
				{
					rect = new Rectangle(lastRect.Left, lastRect.Bottom, rect.Width, rect.Bottom - lastRect.Bottom);
				}
				lastRect = rect;
	            if (rect.Contains(p))
	            {
	                myIndicatingElement = node;
	                break;
	            }
				else if (i == shapeCount - 1)
				{
					// Below the last zone, a box centred on the last node's bottom edge (40..60 in
					// the example) selects insertion after that node.
					lastRect = node.DisplayBox;
		            lastRect.Offset(0, lastRect.Height/2);
		            if (lastRect.Contains(p))
		            {
		                myIndicatingElement = node;
		                myPutAfter = false;
		            }
				}
	        }
	        if (myIndicatingElement != null)
	        { 
	            // The line crosses the middle of the matched zone: y=0, y=25 or y=50 for the three
	            // example zones.
	            int ys = lastRect.Top + lastRect.Height/2;
	            drawLine(new Point(lastRect.Left, ys), new Point(lastRect.Right, ys));
	        }
	    }

	    internal void clearIndication()
	    {
	        // Erases only when a line is on screen, because an extra XOR draw would put a line
	        // back.
	        if (myLastArrowDrawn)
	        {
	            myTool.DrawingView.getViewGraphics().DrawXORLine(myPen, myStart, myEnd);
	            myLastArrowDrawn = false;
	        }
	    }

	    private void drawLine(Point start, Point end)
	    {
	        myStart = start;
	        myEnd = end;
	        // Keeps the endpoints so clearIndication can XOR the same line away.
	        myTool.DrawingView.getViewGraphics().DrawXORLine(myPen, myStart, myEnd);
	        myLastArrowDrawn = true;
	    }

	    private class OrderComparer : IComparer
        {
            private System.Collections.ArrayList myOrderedList;
            internal OrderComparer(System.Collections.ArrayList orderedList)
            {
                myOrderedList = orderedList;
            }
            #region IComparer Members
            public int Compare(object x, object y)
            {
                // Compares by position in the snapshot list; IndexOf is linear, so each comparison
                // scans the list.
                return myOrderedList.IndexOf(x).CompareTo(myOrderedList.IndexOf(y));
            }
            #endregion
        };

		private bool myLastArrowDrawn = false;
        private IDDrawing myDiagram;
		private NodeDragTool myTool;
		private System.Collections.IList myDraggedElements;
		private ILayoutableDiagramElementContainer myOrderedContainer; // container being reordered
		private System.Drawing.Pen myPen;
		private System.Drawing.Point myStart = Point.Empty; //last arrow point
		private System.Drawing.Point myEnd = Point.Empty; // last arrow point
		private Elrevia.Together.Diagram.IDElement myIndicatingElement = null;
		private bool myPutAfter = true;
	}
}
