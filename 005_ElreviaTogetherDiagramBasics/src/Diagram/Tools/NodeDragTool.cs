/*
 * Drags a selection of diagram nodes. It keeps their rectangles as XOR outlines that follow the
 * pointer, snaps the grab corner to the grid, and highlights a node that could receive the
 * selection. At drop it can move the nodes in place or reorder them, move them under another
 * parent, or copy them there. setData must run first, because it fills Elements, the outline
 * rectangles and CurrentParent and primes the ordering helper. findAndHighlightParentNode sets
 * FutureParent, which drawAdditions, isDoCutAndPaste and the paste methods then read.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	public class NodeDragTool : BaseDragTool
	{
		

		public NodeDragTool() : base()
		{
		}

		#region "Override setData"
		
		/// <summary>
		/// data[0] is either a collection of diagram elements or a single element. A collection
		/// fills Elements, records a rectangle only for each node, and takes CurrentParent from its
		/// first entry. A single element gets only its rectangle, which leaves Elements empty and
		/// CurrentParent unchanged.
		/// </summary>
		public override void setData(params object[] data)
		{
			myRects = new ArrayList();
			Elements = new ArrayList();
			if (data[0] is System.Collections.ICollection)
			{
				IEnumerator enumerator = ((System.Collections.ICollection) data[0]).GetEnumerator();
				while (enumerator.MoveNext())
				{
					IDiagramElement element = enumerator.Current as IDiagramElement;
					Elements.Add(element);
					if (element is IDiagramNode)
						myRects.Add(((IVisibleObject) element).DisplayBox);
				}
				if (Elements.Count > 0)
				{
					IDiagramElement de = (IDiagramElement) Elements[0];
					CurrentParent = de.Parent;
				}
			}
			else if (data[0] is IDiagramElement)
			{
				IDiagramElement de = (IDiagramElement) data[0];
				myRects.Add(((IVisibleObject) de).DisplayBox);
			}
			
			// Runs in both cases; with a single element the helper sees an empty list, so manual
			// ordering stays off.
			myOrderingHelper.Init(Diagram, DrawingView, Elements);
		}
		
		#endregion

		#region "Adjust to grid functionality"

		/// <summary>
		/// Stores the offset from the first rectangle's corner to the pointer. With snapping, the
		/// corner moves to the grid, all rectangles shift by the same amount, and the offset is
		/// kept. For example, corner (13,27), click (20,30) and grid point (10,30) give offset
		/// (7,3), a shift of (-3,3) and a result of (17,33).
		/// </summary>
		protected override Point getInitPoint(int x, int y)
		{
			if (myRects.Count > 0)
			{
				Rectangle rect = (Rectangle)myRects[0];
				myDeltaPoint = new Point(x - rect.X, y - rect.Y);
				if (Diagram.SnapToGrid)
				{
					Point point = Diagram.getNearestGridPoint(rect.X, rect.Y);
					adjustRects(point.X - rect.X, point.Y - rect.Y);
					return new Point(point.X + myDeltaPoint.X, point.Y + myDeltaPoint.Y);
				}
			}
			return base.getInitPoint (x, y);
		}
		
		/// <summary>
		/// Snaps the element corner, not the pointer. Pointer (48,61) with offset (7,3) gives
		/// corner (41,58); if the grid point is (40,60), the result is (47,63).
		/// </summary>
		protected override Point adjustPoint(int x, int y)
		{
			if (Diagram.SnapToGrid)
			{
				Point point = Diagram.getNearestGridPoint(x - myDeltaPoint.X, y - myDeltaPoint.Y);
				return new Point(point.X + myDeltaPoint.X, point.Y + myDeltaPoint.Y);
			}
			return base.adjustPoint (x, y);
		}

		#endregion

		#region "Highlighting routine"

		//overriden
		protected override void findAndHighlightParentNode(int x, int y)
		{
			// Finding the current parent counts as no change unless Ctrl is held, so FutureParent
			// is cleared and the highlight removed. Any other result, null included, becomes
			// FutureParent. The Ctrl test is exact, so Ctrl together with Shift or Alt counts as
			// no Ctrl.
			try
			{
				IDiagramElement futureParent = findSuitableParentNode(x, y);
				if (futureParent != null && futureParent == CurrentParent &&
					Control.ModifierKeys != Keys.Control 
					)
				{
					FutureParent = null;
					highlightOnCurrentParentFound(x, y);
					DrawingView.Cursor = Cursors.SizeAll;
				}
				else
				{
					FutureParent = futureParent;
					highlightOnFutureParentFound(x, y);
				}
			}
			catch (System.Exception e)
			{
				GlobalLog.Instance.TraceException("DiagramBasics", this, e);
			}
		}

		protected virtual void highlightOnCurrentParentFound(int x, int y)
		{
			HighlightUtil.removeHighlight(DrawingView as IDiagramView, HighlightedNode);
			HighlightedNode = null;
		}

		protected virtual void highlightOnFutureParentFound(int x, int y)
		{
			HighlightUtil.highlightNode(DrawingView as IDiagramView, FutureParent, HighlightedNode);
			HighlightedNode = FutureParent;
		}

		protected virtual IDiagramElement findSuitableParentNode(int x, int y)
		{
			IDiagramElement parent = Diagram.findElement(x, y, new ApplicableShape[]
				{
					SkipLink.Checker,
					new ApplicableShape(canCreateNode)
				});
			return parent;
		}

		/// <summary>
		/// Refuses hidden shapes and property references, accepts the current parent at once, and
		/// refuses a shape that is itself being dragged. Otherwise the copy helper decides, using
		/// CanCopyTo under Ctrl and CanMoveTo without it. The shared template's Location and
		/// ParentReference are overwritten first. A veto counts as false.
		/// </summary>
		protected virtual bool canCreateNode(IShape shape)
		{
			IDiagramElement parent = shape as IDiagramElement;
			if (parent.Visible == false || parent.ElementReference.IsPropertyReference == true)
				return false;
			Entity parentEntity = parent.ElementEntity;
			Reference parentReference = parent.ElementReference;
			int parentModelID = parentEntity.getUniqueName().getID();
			if (parentModelID == CurrentParent.ElementEntity.getUniqueName().getID())
				return true;
			
			foreach (IDiagramElement element in myElements)
			{
				if (parentModelID == element.ElementEntity.getUniqueName().getID())
					return false;
			}
			ArrayList elems = new ArrayList();
			foreach (IDiagramElement ide in myElements)
			{
				if(!ide.ElementReference.IsPropertyReference)
					elems.Add(ide.ElementReference);
			}
			Element[] elemToPase = new Element[elems.Count];
			elems.CopyTo(elemToPase);
			
			bool canPaste = false;
			ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
			try
			{
				if (Control.ModifierKeys == Keys.Control)
				{
					CopyAndPasteTemplate.setObjectPropertyValue("Location", DrawingView.LastClick);
					CopyAndPasteTemplate.setObjectPropertyValue("ParentReference", parentReference);
					canPaste = helper.CanCopyTo(elemToPase, parentEntity, CopyAndPasteTemplate);
				}
				else
				{
					CutAndPasteTemplate.setObjectPropertyValue("Location", DrawingView.LastClick);
					CutAndPasteTemplate.setObjectPropertyValue("ParentReference", parentReference);
					canPaste = helper.CanMoveTo(elemToPase, parentEntity, CutAndPasteTemplate);
				}
			}
			catch (VetoException)
			{
			}
			return canPaste;
		}
		#endregion

		#region "Drawing helpers"

		/// <summary>
		/// When the ordering helper reorders, nothing moves by delta. Manual ordering is on only
		/// when every dragged element is non-movable, so in that mode this fallback loop moves
		/// nothing.
		/// </summary>
		protected override void moveElements(params object[] data)
		{
			if (!myOrderingHelper.moveElements())
			{
				Point delta = (Point)data[0];
				foreach (IDiagramElement element in Elements)
				{
					if (element.Movable)
					{
						element.UserLocation = true;
						element.moveBy(delta);
					}
				}
			}
		}

		/// <summary>
		/// The same parent picked under Ctrl gives false here, because the IDs match.
		/// </summary>
		protected override bool isDoCutAndPaste ()
		{
			return FutureParent != null && FutureParent.ElementEntity.getUniqueName().getID() != CurrentParent.ElementEntity.getUniqueName().getID();
		}

		protected override bool isDoCopyAndPaste ()
		{
			return Control.ModifierKeys == Keys.Control;
		}

		/// <summary>
		/// Created on first use and reused; callers overwrite its Location and ParentReference
		/// before each use.
		/// </summary>
		protected Entity CutAndPasteTemplate
		{
			get
			{
				if (cutAndPasteTemplate == null)
					cutAndPasteTemplate = ModelAccess.getInstance().createEntityTemplate();
				return cutAndPasteTemplate;
			}
		}

		protected Entity CopyAndPasteTemplate
		{
			get
			{
				if (copyAndPasteTemplate == null)
					copyAndPasteTemplate = ModelAccess.getInstance().createEntityTemplate();
				return copyAndPasteTemplate;
			}
		}
		
		/// <summary>
		/// Saves each node's new location as the old location plus delta, made relative to the
		/// target when the target is nested. For example, (100,50) with delta (20,10) and child
		/// offset (40,30) saves (80,30). Needs myFutureParent to be non-null, which is the only
		/// case in which isDoCutAndPaste is true.
		/// </summary>
		protected override void cutAndPasteElements (params object[] data)
		{
			Point delta = (Point) data[0];
			Entity parent = null;
			Reference parentPackage = null;
			ArrayList al = new ArrayList();
			for (int i = 0; i < Elements.Count; i ++)
			{
				IDiagramElement element = Elements[i] as IDiagramElement;
				if (element is IDiagramNode)
				{
					DesignPropUtil.ClearReferencesOrderNumber(Elements);
					al.Add(DesignPropUtil.getReferenceOnPackageDefaultDiagram(element.ElementReference));
					if (parent == null)
					{
						parent = myFutureParent.ElementEntity;
						parentPackage = DesignPropUtil.getPackageDefaultDiagram(myFutureParent.ElementReference) as Reference;
						if (parentPackage != null)
							parentPackage.references();
					}
					Point location = ((IVisibleObject) element).Location;
					location.Offset(delta.X, delta.Y);
					if (myFutureParent.Parent != null)
					{
						Point point = myFutureParent.getChildOffset(element.ElementReference);
						location = new Point(location.X - point.X, location.Y - point.Y);
					}
					DesignPropUtil.SaveNodeLocation (element as IDiagramNode, location);
				}
			}
			// Links whose source and destination are both reachable from the dragged elements get
			// their points shifted, so they follow the moved nodes.
			Hashset elements = new Hashset();
			Hashset links = new Hashset();
			foreach (IDiagramElement de in Elements)
			{
				Reference elementReference = de.ElementReference;
				if (elementReference != null)
					collectElements(elementReference, elements, links);
			}
			foreach (Reference linkReference in links)
			{
				if (elements.Contains(((Link) linkReference).Source) &&
					elements.Contains(((Link) linkReference).Destination))
				{
					IDiagramLink link = Diagram.getDiagramElement(linkReference.getUniqueName().getID()) as IDiagramLink;
					if (link != null)
						adjustLinkPoints(link, delta);
				}
			}
			// Link points have already been shifted at this point, even when no node was dragged.
			if (al.Count == 0)
				return;
			Element[] elemsToPaste = new Element[al.Count];
			al.CopyTo(elemsToPaste);
			CutAndPasteTemplate.setObjectPropertyValue("Location", DrawingView.LastClick);
			CutAndPasteTemplate.setObjectPropertyValue("ParentReference", parentPackage);
			ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
			try
			{
				helper.MoveTo (elemsToPaste, parent, CutAndPasteTemplate);
			}
			catch (VetoException)
			{
			}
		}
		
		/// <summary>
		/// Pastes copies at one point: the smallest X and the smallest Y among the node locations,
		/// shifted by delta. Nodes at (100,40) and (60,80) with delta (15,5) give (75,45). Unlike
		/// the cut path, this saves no per-node location and adjusts no links.
		/// </summary>
		protected override void copyAndPasteElements (params object[] data)
		{
			Entity parent = null;
			Reference parentPackage = null;
			Point delta = (Point) data[0];
			ArrayList al = new ArrayList();
			decimal middleX = 0;
			decimal middleY = 0;
			bool firstPass = true;
			for (int i = 0; i < Elements.Count; i ++)
			{
				IDiagramElement element = Elements[i] as IDiagramElement;
				if (element is IDiagramNode)
				{
					al.Add(DesignPropUtil.getReferenceOnPackageDefaultDiagram(element.ElementReference));
					if (parent == null)
					{
						parent = myFutureParent.ElementEntity;
						parentPackage = DesignPropUtil.getPackageDefaultDiagram(myFutureParent.ElementReference) as Reference;
						
					}
					if (firstPass)
					{
						middleX = element.Location.X;
						middleY = element.Location.Y;
						firstPass = false;
					}
					else
					{
						if (middleX > element.Location.X)
							middleX = element.Location.X;
						if (middleY > element.Location.Y)
							middleY = element.Location.Y;
					}
				}
			}
			if (al.Count == 0)
				return;
			Element[] elemsToPaste = new Element[al.Count];
			al.CopyTo(elemsToPaste);
			Point middle = new Point((int)middleX, (int)middleY);
			middle.Offset(delta.X, delta.Y);
			CopyAndPasteTemplate.setObjectPropertyValue("ParentReference", parentPackage);
			CopyAndPasteTemplate.setObjectPropertyValue("Location", middle);
			ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
			try
			{
				helper.CopyTo (elemsToPaste, parent, CopyAndPasteTemplate);
			}
			catch (VetoException)
			{
			}
		}

		public override void deactivate()
		{
			base.deactivate();
			HighlightUtil.removeHighlight(DrawingView as IDiagramView, myHighlightedNode);
		}

		/// <summary>
		/// Shifts the stored rectangles without drawing them; getInitPoint uses it to snap them
		/// before any outline is shown.
		/// </summary>
		protected virtual void adjustRects(int deltaX, int deltaY)
		{
			for (int i = 0; i < myRects.Count; i++)
			{
				Rectangle rect = (Rectangle)myRects[i];
				rect = new Rectangle(new Point(rect.X + deltaX, rect.Y + deltaY), rect.Size);
				myRects[i] = rect;
			}
		}

		/// <summary>
		/// Each rectangle keeps its shifted position, so the next delta adds on top of it. Outlines
		/// are XOR-drawn, so clearOutlines must run before the next draw.
		/// </summary>
		protected override void drawOutlines(Point delta)
		{
			for (int i = 0; i < myRects.Count; i++)
			{
				Rectangle rect = (Rectangle)myRects[i];
				rect = new Rectangle(new Point(rect.X + delta.X, rect.Y + delta.Y), rect.Size);
				drawOutline(rect);
				myRects[i] = rect;
			}
			IsOutlinesDrawn = true;
		}

		/// <summary>
		/// Drawing the same XOR rectangles again erases them; the flag stops a second call from
		/// drawing them back.
		/// </summary>
		protected override void clearOutlines()
		{
			if (IsOutlinesDrawn)
			{
				for (int i = 0; i < myRects.Count; i++)
				{
					drawOutline((Rectangle)myRects[i]);
				}
				IsOutlinesDrawn = false;
			}
		}

		private void drawOutline(Rectangle rect)
		{
			DrawingView.getViewGraphics().DrawXORRectangle(MovedPen, rect);
		}

		/// <summary>
		/// The order line appears only when no other parent is targeted, so reordering and
		/// reparenting never show at the same time.
		/// </summary>
		protected override void drawAdditions(Point delta)
		{
			if (myFutureParent == null)
				myOrderingHelper.drawOrderLine(LastActualPoint);
		}

		protected override void clearAdditions()
		{
			myOrderingHelper.clearOrderLine();
		}
		#endregion

		#region "Properties"

		protected IDiagramElement CurrentParent
		{
			get { return myCurrentParent; }
			set { myCurrentParent = value; }
		}

		protected IDiagramElement FutureParent
		{
			get { return myFutureParent; }
			set { myFutureParent = value; }
		}

		protected IDiagramElement HighlightedNode
		{
			get { return myHighlightedNode; }
			set { myHighlightedNode = value; }
		}

		protected IList Elements
		{
			get { return myElements; }
			set { myElements = value; }
		}

		#endregion

		#region "Link utils"

		/// <summary>
		/// Offset on an array element changes that Point in place; setPoints then applies the
		/// shifted array to the shape.
		/// </summary>
		private void adjustLinkPoints(IDiagramLink link, Point delta)
		{
			Point[] points = link.LinkShape.getPointArray(); 
			for (int i = 0; i < points.Length; i++)
				points[i].Offset(delta.X, delta.Y);
			link.LinkShape.setPoints(points);
		}

		/// <summary>
		/// Recurses through everything a reference refers to, so the two sets hold the whole
		/// reachable graph, with links also kept apart.
		/// </summary>
		private void collectElements(Reference reference, Hashset elements, Hashset links)
		{
			elements.Add(reference);
			if (LinkHelper.IsLink(reference))
				links.Add(reference);
			Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration enumeration = reference.references();
			while (enumeration.hasMoreElements())
			{
				Reference allRef = enumeration.next();
				collectElements(allRef, elements, links);
			}
		}
		#endregion

		#region "Fields"

		private IList myRects;
		private IList myElements;
		private IDiagramElement myFutureParent;
		private IDiagramElement myCurrentParent;
		private IDiagramElement myHighlightedNode;
		private Entity cutAndPasteTemplate;
		private Entity copyAndPasteTemplate;
		/// <summary>
		/// Offset from the first rectangle's corner to the grab point; getInitPoint sets it, and
		/// NodePerimeterDragTool also reads it.
		/// </summary>
		protected Point myDeltaPoint = Point.Empty;
		private ManualOrderingHelper myOrderingHelper = new ManualOrderingHelper();
		#endregion
	}
}
