/*
 * Lets a node drag reorder elements inside one container instead of moving them. Init turns this
 * on only when the diagram option Diagram.ManualSort is true and a single shared container
 * qualifies. While dragging, drawOrderLine hit-tests the pointer against the container's shapes,
 * picks an anchor and a side, and draws a red XOR line. On drop, moveElements writes the new
 * order. clearOrderLine must erase each line before the next one is drawn.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	/// <summary>
	/// Summary description for ManualOrderingHelper.
	/// </summary>
	internal class ManualOrderingHelper
	{
		/// <summary>
		/// Sorts items by their position in the given list; an item missing from the list gets
		/// index -1 and sorts first.
		/// </summary>
		private class OrderComparer : IComparer
		{
			private ArrayList myOrderedList;
			
			internal OrderComparer(ArrayList orderedList)
			{
				myOrderedList = orderedList;
			}
			
			#region IComparer
			public int Compare(object x, object y)
			{
				return myOrderedList.IndexOf(x).CompareTo(myOrderedList.IndexOf(y));
			}
			#endregion
		}
		
		/// <summary>
		/// True only while the option is on and a qualifying container was found; the public
		/// methods check it first.
		/// </summary>
		private bool myManualOrdering;
		private IDiagramDrawing myDiagram;
		private IDrawingView myDrawingView;
		private IList myElements;
		private ILayoutableDiagramElementContainer myOrderedContainer;
		/// <summary>
		/// Anchor and side chosen by the last drawOrderLine call; moveElements puts the dragged
		/// elements before the anchor when myBeforeAnchor is true and after it otherwise.
		/// </summary>
		private IDiagramElement myOrderAnchor;
		private bool myBeforeAnchor;
		/// <summary>
		/// Endpoints of the last line drawn, kept so clearOrderLine can XOR exactly the same line.
		/// </summary>
		private Point myOrderLeft = Point.Empty;
		private Point myOrderRight = Point.Empty;
		private Pen myOrderPen;
		private bool myOrderLineDrawn;

		internal ManualOrderingHelper()
		{
		}

		internal void Init(IDiagramDrawing diagram, IDrawingView drawingView, IList elements)
		{
			myManualOrdering = false;
			// If the option cannot be read or unboxed as a bool, manual ordering stays off.
			try
			{
			    myManualOrdering = (bool) diagram.getOption("Diagram.ManualSort");
			}
			catch (Exception)
			{
			}
			if (myManualOrdering)
			{
				myElements = elements;
				myDiagram = diagram;
				myDrawingView = drawingView;
				myManualOrdering = (myOrderedContainer = checkForOrderedContainer()) != null;
				myOrderPen = new Pen(Color.Red, 3F);
			}
		}
		
		/// <summary>
		/// Returns a container only when every element is non-movable and all of them share one
		/// container whose ORDERED flag is not set; an empty list gives null.
		/// </summary>
		private ILayoutableDiagramElementContainer checkForOrderedContainer()
		{
			ILayoutableDiagramElementContainer orderedContainer = null;
			foreach (IDiagramElement element in myElements)
			{
				if (element.Movable)
				{
					orderedContainer = null;
					break;
				}
				ILayoutableDiagramElementContainer container = element.Parent.ElementContainer.getDiagramElementContainer(element);
				if (container.ShapeContainer[LCFlags.ORDERED])
				{
					orderedContainer = null;
					break;
				}
				if (orderedContainer == null)
				{
					orderedContainer = container;
				}
				else if (orderedContainer != container)
				{
					orderedContainer = null;
					break;
				}
			}
			return orderedContainer;
		}
		
		/// <summary>
		/// Builds the container's new order. For container [A,B,C,D], dragged [D,B] sorted to [B,D]
		/// and anchor A with before, the result is [B,D,A,C]. An anchor that is itself dragged is
		/// added only once. Returns false when the mode is off or there is no anchor, so the caller
		/// moves elements normally.
		/// </summary>
		internal bool moveElements()
		{
			bool result = false;
			if (myManualOrdering && myOrderAnchor != null)
			{
				ArrayList orderedElements = new ArrayList();
				ArrayList contElements = new ArrayList(myOrderedContainer.getDiagramElements());
				ArrayList movedElements = new ArrayList(myElements);
				
				SortUtil.StableSort(movedElements, new OrderComparer(contElements));
				// The list cannot be empty here, because an empty list turns manual ordering off
				// in Init.
				IDiagramElement parent = ((IDiagramElement)movedElements[0]).Parent;
				
				foreach (IDiagramElement element in contElements)
				{
					if (element == myOrderAnchor)
					{
						if (myBeforeAnchor)
						{
							orderedElements.AddRange(movedElements);
							if (!movedElements.Contains(element))
								orderedElements.Add(element);
						}
						else
						{
							if (!movedElements.Contains(element))
								orderedElements.Add(element);
							orderedElements.AddRange(movedElements);
						}
					}
					else if (!movedElements.Contains(element))
						orderedElements.Add(element);
				}
				DesignPropUtil.SaveReferencesOrderNumber(orderedElements);
				parent.setContainerOrdered((IDiagramElement)movedElements[0], true);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The first slot is the first box raised by half its height, and each later slot runs from
		/// the previous slot's bottom to the bottom of its own raised box. For boxes at y 0–20 and
		/// 30–50, the slots are -10–10 and 10–40. A y of 25 anchors before the second box. Below
		/// the last box, that box lowered by half (40–60) anchors after it. The line is drawn at
		/// the slot's middle, here y 25.
		/// </summary>
		internal void drawOrderLine(Point lastPoint)
		{
			if (myManualOrdering)
			{
				myOrderAnchor = null;
				myBeforeAnchor = true;
				int count = myOrderedContainer.ShapeContainer.ShapeCount;
				Rectangle rectNodeBefore = Rectangle.Empty;
				for (int i = 0; i < count; i++)
				{
					IDiagramElement element = (IDiagramElement) myOrderedContainer.ShapeContainer.getShapeAt(i);
					Rectangle rectNodeAfter = element.DisplayBox;
					rectNodeAfter.Offset(0, -rectNodeAfter.Height / 2);
					if (i > 0)
					{
						rectNodeAfter = new Rectangle(rectNodeBefore.Left, rectNodeBefore.Bottom, rectNodeAfter.Width, rectNodeAfter.Bottom - rectNodeBefore.Bottom);
					}
					rectNodeBefore = rectNodeAfter;
					if (rectNodeAfter.Contains(lastPoint))
					{
						myOrderAnchor = element;
						break;
					}
					if (i == count - 1)
					{
						rectNodeBefore = element.DisplayBox;
						rectNodeBefore.Offset(0, rectNodeBefore.Height / 2);
						if (rectNodeBefore.Contains(lastPoint))
						{
							myOrderAnchor = element;
							myBeforeAnchor = false;
						}
					}
				}
				if (myOrderAnchor != null)
				{
					int lineY = rectNodeBefore.Top + rectNodeBefore.Height / 2;
					drawOrderLine(new Point(rectNodeBefore.Left, lineY), new Point(rectNodeBefore.Right, lineY));
				}
			}
		}

		/// <summary>
		/// XOR-drawing the same line again restores what lay beneath it; the flag stops a second
		/// call from drawing the line back.
		/// </summary>
		internal void clearOrderLine()
		{
			if (myOrderLineDrawn)
			{
				myDrawingView.getViewGraphics().DrawXORLine(myOrderPen, myOrderLeft, myOrderRight);
				myOrderLineDrawn = false;
			}
		}

		private void drawOrderLine(Point left, Point right)
		{
			myOrderLeft = left;
			myOrderRight = right;
			myDrawingView.getViewGraphics().DrawXORLine(myOrderPen, myOrderLeft, myOrderRight);
			myOrderLineDrawn = true;
		}

	}
}
