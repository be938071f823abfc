/*
 * Lets the user drag one end of an existing link onto another node, drawing an XOR rubber line and
 * highlighting the candidate target while dragging. setData supplies the handle and link and
 * snapshots the link's points; MouseDown records both end nodes and which end moves, and
 * MouseMove/MouseDrag track the target and redraw. On MouseUp with a target, routeLink either
 * changes the link's participants or moves the link under the new node, each as an undoable
 * command, then selects the link. Auto-scrolling shares the drag point through LastActualPoint and
 * redraws via OnScroll.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
	using System;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Tools;
	using Elrevia.Together.DrawingSurface.Util;
	using Elrevia.Together.OpenAPI3.Commands;
	using Elrevia.Together.OpenAPI3.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.Undo;
	using Elrevia.Together.InternalAPI.Diagnostics;

	/// <summary>
	/// Tool for rerouting link, that is, changing start/end/both points.
	/// </summary>
	public class BaseRouteLinkTool:BaseTool, IAutoScrollClient {
		//~ Instance fields ..........................................................
		protected IHandle myHandle;
		/// <summary>
		/// Link being rerouted; setData reads its shape points, and later steps read its ends,
		/// entity and reference.
		/// </summary>
		protected IDiagramLink myDiagramLink;
		/// <summary>
		/// Last polyline drawn in XOR mode; drawing it again erases it, so it must always hold
		/// exactly what is on screen, or null.
		/// </summary>
		private Point[] oldPolylinePoints;//polyline between points of link we rerouting
		/// <summary>
		/// Link shape points captured in setData; the drawn rubber line is the difference between
		/// these and the recalculated path.
		/// </summary>
		private Point[] myOriginalLinkPoints;
		private AutoScroller myScroller;

		#region set when dragging starts
		//~ Instance fields ..........................................................
		protected bool myDontEraseOldRubberline;
		// boolean whether start (false) or end (true) handle of link is changing
		protected bool myChangeDest = true;
		// last position of the mouse cursor, also last point of drawn rubber line
		protected Point myDragPoint = Point.Empty;
		// position at which rubber line will start (glue)
		protected Point myGluePoint = Point.Empty;
		/// <summary>
		/// Becomes true once the pointer leaves the 5-pixel box around Anchor, and stays true;
		/// MouseDown only initialises state while it is false.
		/// </summary>
		protected bool myDragStarted = false;

		// node from which the link starts (it doesn't change)
		protected IDiagramElement myStartNode;
		// node to which the link ends (doesn't change)
		protected IDiagramElement myEndNode;
		// node to which start (or end) of the link will move
		protected IDiagramElement myNewNode = null;

		//pen object for drawing rubber line
		protected Pen pen = new Pen(Color.Black);
		#endregion

		//~ Constructors .............................................................
		public BaseRouteLinkTool() : base() {
			// The scroller calls back into this tool through IAutoScrollClient (LastActualPoint,
			// OnScroll).
			myScroller = new AutoScroller(this);
		}

		//~ Methods ..................................................................
		#region utility methods
		protected IDiagramDrawing Diagram{
			get{
				return ((IDiagramView)DrawingView).Diagram as IDiagramDrawing;
			}
		}

		protected IDiagramElement StartNode {
			get {
				return myStartNode;
			}
		}

		protected IDiagramElement EndNode {
			get {
				return myEndNode;
			}
		}

		protected IDiagramElement NewNode {
			get {
				return myNewNode;
			}
		}

		protected Point GluePoint {
			get {
				return myGluePoint;
			}
			set {
				myGluePoint = value;
			}
		}

		protected Point DragPoint {
			get {
				return myDragPoint;
			}
			set {
				myDragPoint = value;
			}
		}
		#endregion

		public override void setData(params object[] data) {
			myHandle=data[0] as IHandle;
			myDiagramLink=data[1] as IDiagramLink;
			// Throws if data[1] is not an IDiagramLink, since the `as` cast leaves the field null.
			myOriginalLinkPoints = myDiagramLink.LinkShape.getPointArray();
		}

		public override void MouseDown(MouseEventArgs evt) {
			base.MouseDown(evt);
			if (!myDragStarted){
				myStartNode = myDiagramLink.Source;
				myEndNode = myDiagramLink.Destination;
				// Only the handle type "Route_Link_Dest" moves the destination; any other type
				// moves the source.
				myChangeDest = myHandle.Type == "Route_Link_Dest";

				AutoScrollEnabled = true;
				// Seeds the shared drag point with Anchor, so getPolylinePoints still returns null
				// until the pointer actually moves.
				LastActualPoint = Anchor;
			}
		}

		public override void MouseMove(MouseEventArgs evt) {
			base.MouseMove(evt);
			try{
				// Each axis is checked separately: with Anchor (100,100), a pointer at (104,106)
				// starts the drag because 6 > 5, while (105,105) does not.
				if (myDragStarted || Math.Abs(evt.X-Anchor.X) > 5 || Math.Abs(evt.Y-Anchor.Y) > 5 ) {//for not highlighting while we only make double click
					if (!myDragStarted) {
						myDragStarted = true;
					}

					IDiagramElement newNode = findSuitableNewNode(evt.X,evt.Y);

					if (myDontEraseOldRubberline) {
						myDontEraseOldRubberline = false; // erase only if we have already draw something before
					}

					DragPoint = new Point(evt.X, evt.Y);
					GluePoint = defineGluePoint(DragPoint);

					Point[] newPoints = getPolylinePoints();

					// Redrawing the previous XOR polyline erases it before the new one is drawn; a
					// null array is skipped by drawPolyLine.
					drawPolyLine(oldPolylinePoints);
					// Moves the highlight from the previous candidate to the new one; either may
					// be null.
					HighlightUtil.highlightNode(DrawingView as IDiagramView, newNode, myNewNode);

					//draw new rubber line
					drawPolyLine(newPoints);

					// remembering old polyline for very fast redrawing (it's also important for drawPolyLine function for clearing route points)
					oldPolylinePoints = newPoints;

					myNewNode = newNode;

				}

			} catch(Exception e)
			{
				// Failures while tracking are logged and swallowed, so the drag continues with
				// whatever state was reached.
				GlobalLog.Instance.TraceException("DiagramBasics", this, e);
			}
		}

		public override void ScrollValueChanged() {
			// After a scroll, the next deactivate or OnScroll skips the XOR erase of the old
			// polyline.
			myDontEraseOldRubberline = true;
		}

		public override void MouseDrag(MouseEventArgs evt) {
			MouseMove(evt);
		}

		public override void MouseUp(MouseEventArgs evt) {
			DragPoint = new Point(evt.X, evt.Y);
			GluePoint = defineGluePoint(DragPoint);

			base.MouseUp(evt);

			// A release without a started drag, or over no acceptable node, changes nothing.
			if (myDragStarted && myNewNode != null) {
				routeLink();
			}
		}

		public override bool KeyDown(KeyEventArgs evt) {
			base.KeyDown(evt);

			// deactivate on Escape key
			if (evt.KeyCode == Keys.Escape) {
				deactivate();
				// Returning true reports the key as handled; any other key returns false.
				return true;
			}

			return false;
		}

		public override void deactivate() {
			Activatable = false;

			AutoScrollEnabled = false;
			if (!myDontEraseOldRubberline) {
				// Erases the rubber line unless a scroll was flagged, then forgets it so a later
				// erase cannot draw it again.
				drawPolyLine(oldPolylinePoints);
			}
			oldPolylinePoints = null;

			if (myNewNode != null) {
				HighlightUtil.removeHighlight(DrawingView as IDiagramView, myNewNode);
			}

			
		}

		/// <summary>
		/// Re-evaluates the target under the pointer and offsets the drag point by the scroll delta
		/// before redrawing.
		/// </summary>
		public virtual void OnScroll(Point location,Point delta) {
			IDiagramElement newNode = findSuitableNewNode(location.X,location.Y);
			HighlightUtil.highlightNode(DrawingView as IDiagramView, newNode, myNewNode);
			myNewNode = newNode;
			DragPoint = new Point(location.X+delta.X, location.Y+delta.Y);

			if (!myDontEraseOldRubberline) {
				oldPolylinePoints = getPolylinePoints();
				drawPolyLine(oldPolylinePoints);
			}
		}

		#region routing link

		protected virtual void routeLink() {
			Entity entity = myDiagramLink.ElementEntity;
			Reference reference = myDiagramLink.ElementReference;

			// True when the end being moved is the link's parent node. Example: a link owned by A
			// from A to B. Moving the destination compares B with A, giving false, so participants
			// are changed. Moving the source compares A with A, giving true, so the link is moved
			// under the new node.
			bool isSameParentStart =  (StartNode.ElementEntity == entity.getParent() && !myChangeDest) || (EndNode.ElementEntity == entity.getParent() && myChangeDest);
			bool isEndSameAsStart = EndNode.ElementEntity == StartNode.ElementEntity;
			if (!isSameParentStart) {//routing but leaving parent
				// For a link whose two ends are the same node, the source is kept, the new node
				// becomes the destination, and saved link points are cleared.
				if (isEndSameAsStart) {
					CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new BaseRouteLinkTool.RerouteLinkCommand(reference, StartNode.ElementEntity, myNewNode.ElementEntity, true));
				} else if(myChangeDest) {
					CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new BaseRouteLinkTool.RerouteLinkCommand(reference, StartNode.ElementEntity, myNewNode.ElementEntity));
				} else {
					CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new BaseRouteLinkTool.RerouteLinkCommand(reference, myNewNode.ElementEntity, EndNode.ElementEntity));
				}
			} else {//routing but not leaving parent
				//move link 
				ICopyHelper copyHelper = ModelAccess.getInstance().getCopyHelper();
				// The template names the new node as ParentReference for the copy helper's move.
				Entity template = ModelAccess.getInstance().createEntityTemplate();
				template.setObjectPropertyValue("ParentReference", myNewNode.ElementReference);
				try {
					// The move is issued only if CanMoveTo allows it; a veto ends the attempt
					// silently.
					if (copyHelper.CanMoveTo(reference, myNewNode.ElementEntity, template)) {
						CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new BaseRouteLinkTool.MoveLinkCommand(reference, myNewNode.ElementEntity, template, isEndSameAsStart));
					}
				} catch (VetoException) {
				}
			}

			// select link in diagramBrowser


			Reference dbLink = Diagram.DiagramReference.FindReferenceForOrigin(entity);

			// Selects the diagram reference whose origin is the link's entity, if one exists and
			// is not deleted.
			if (dbLink != null && !dbLink.isDeleted()) {
				Diagram.DiagramSelection.setSelection(dbLink.getUniqueName().getID());
			}

		}
		#endregion

		protected virtual bool canRouteLink(IDiagramElement node) {
			// Invisible nodes and property references are never offered as targets.
			if (!node.Visible || node.ElementReference.IsPropertyReference)  // skip and link property references
				return false;
			bool canRoute = false;
			try {
				Entity link = myDiagramLink.ElementEntity;
				bool checkMove=false;
				// routing to same node, i.e. startpoint -> endpoint trough one node
				if (EndNode.ElementEntity == StartNode.ElementEntity && StartNode.ElementEntity == link.getParent()) {
					if (myChangeDest) {
						try {
							canRoute = ((Link)link).canSetParticipants(StartNode.ElementEntity,node.ElementEntity);
						} catch(VetoException) {}
						checkMove = true;
					}
				} else if (myChangeDest) {
					// Moving the destination is checked as a participant change only when the
					// destination is not the link's parent; otherwise it falls through to the move
					// check.
					if (EndNode.ElementEntity != link.getParent()) {
						try {
							canRoute = ((Link)link).canSetParticipants(StartNode.ElementEntity,node.ElementEntity);
						} catch(VetoException) {}
						checkMove = true;

					}
				} else if (StartNode.ElementEntity != link.getParent()) {//move Start
					try {
						canRoute = ((Link)link).canSetParticipants(node.ElementEntity,EndNode.ElementEntity);
					} catch(VetoException) {}
					checkMove = true;
				}

				// Each case not handled above asks whether the link may be moved into the
				// candidate node.
				if(!checkMove) {
					ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
					try {
						canRoute = helper.CanMoveTo(link,node.ElementEntity,null);
					} catch(VetoException) {}
				}
			} catch(Exception e) {
				// Any other failure is logged, and the node is rejected.
				GlobalLog.Instance.TraceException("DiagramBasics", this, e);
			}
			return canRoute;
		}

		#region polyline paint utility methods
		private Point[] getPolylinePoints() {
			// Nothing is drawn before the drag starts or while the drag point is empty or still at
			// Anchor.
			if (myDragStarted && !(myDragPoint.IsEmpty || myDragPoint == Anchor))
			{
				// Recalculates the link with the moving end (the last point for the destination,
				// index 0 for the source) placed at the drag point.
				Point[] newPoints = Diagram.calculateLink(myDiagramLink, myDragPoint, myChangeDest ? (myDiagramLink.LinkShape.PointCount - 1) : 0, 1, true);
				if (newPoints != null)
				{
					return Geom.getPathsDifference(myOriginalLinkPoints, newPoints);
				}
			}
			return null;
		}

		// draws rubber line
		protected virtual void drawPolyLine(Point[] points) {
			// The XOR draw makes drawing the same points twice restore the original pixels.
			if(points != null)
				DrawingView.getViewGraphics().DrawXORPolygon(pen, points);
		}
		#endregion

		private IDiagramElement findSuitableNewNode(int x,int y) {
			// Searches from the root node and accepts only elements that pass both filters, so
			// canRouteLink decides which nodes can be hit.
			return Diagram.findElement(Diagram.RootDiagramNode,x,y,new ApplicableShape[] { SkipReferencedPropertyElement.Checker,IsSuitableNewNode});
		}

		private bool IsSuitableNewNode(IShape shape) {
			IDiagramElement node = shape as IDiagramElement;
			return canRouteLink(node);
		}

		/// <summary>
		/// Returns point at which rubber line will start (be glued)
		/// </summary>
		/// <param name="dragPoint">last point of the rubber line i.e. the end</param>
		/// <returns>returns point at which rubber line will start (be glued)</returns>
		protected Point defineGluePoint(Point dragPoint) {
			// The glue point lies on the fixed end: the start node when the destination moves, the
			// end node otherwise.
			IDiagramElement node = (myChangeDest ? myStartNode : myEndNode) as IDiagramElement;

			return node.getConnectionPoint(dragPoint);
		}

		#region IAutoScrollClient members

		// Anchor - first point of link we start dragging

		private bool AutoScrollEnabled {
			get {
				return myScroller.AutoScrollEnabled;
			}

			set {
				myScroller.AutoScrollEnabled = value;
			}
		}

		/// <summary>
		/// Aliases myDragPoint, so the scroller reads and writes the same point the tool draws to.
		/// </summary>
		public virtual Point LastActualPoint {
			get {
				return myDragPoint;
			}
			set {
				myDragPoint = value;
			}
		}

		#endregion

		#region inner class MoveLinkCommand
		private class MoveLinkCommand:IUndoableCommand {
			//~ Static fields/initializers ...............................................

			private static IUndoContext[] ourUndoContexts = new IUndoContext[0];

			//~ Instance fields ..........................................................

			private bool myClearLinkPoints;
			private Entity myContainer;
			private Entity myTemplate;
			private Reference myReference;
			private string myDescription;
			//~ Constructors .............................................................

			public MoveLinkCommand(Reference reference, Entity container, Entity template) : this(reference, container, template,false) {
				// empty block
			}

			public MoveLinkCommand(Reference reference, Entity container, Entity template,bool clearLinkPoints) {
				myClearLinkPoints = clearLinkPoints;
				myContainer = container;
				myReference = reference;
				myTemplate = template;
				myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Reroute.Text");
			}
			#region ICommand members

			public string Description {
				get {
					return myDescription;
				}
			}
			#endregion
			#region IUndoableCommands members

			public IUndoContext[] GetUndoContexts() {
				return ourUndoContexts;
			}

			public void Execute() {
				if(myClearLinkPoints) {
					// Saved reference points of the link are cleared first, when requested, before
					// the link moves.
					Basics.Util.DesignPropUtil.SaveReferencePoints(myReference, null);
				}
				ICopyHelper copyHelper = ModelAccess.getInstance().getCopyHelper();
				// The link is moved into the new container using the template prepared by
				// routeLink.
				copyHelper.MoveTo(myReference, myContainer, myTemplate);
			}

			#endregion
		}
		#endregion
		#region inner class RerouteLinkCommand
		private class RerouteLinkCommand:IUndoableCommand {
			//~ Static fields/initializers ...............................................

			private static IUndoContext[] ourUndoContexts = new IUndoContext[0];

			//~ Instance fields ..........................................................

			protected Reference myLink;
			private bool myClearLinkPoints;
			private Entity mySource;
			private Entity myDestination;
			private string myDescription;

			//~ Constructors .............................................................

			public RerouteLinkCommand(Reference linkReference, Entity source, Entity destination):this(linkReference, source, destination,false) {
				// empty block
			}

			public RerouteLinkCommand(Reference linkReference, Entity source, Entity destination, bool clearLinkPoints) {
				myClearLinkPoints = clearLinkPoints;
				myLink = linkReference;
				mySource = source;
				myDestination = destination;
				myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Reroute.Text");
			}
			#region ICommand members

			public string Description {
				get {
					return myDescription;
				}
			}
			#endregion
			#region IUndoableCommand members
			public IUndoContext[] GetUndoContexts() {
				return ourUndoContexts;
			}

			public virtual void Execute() {
				if (myClearLinkPoints) {
					// Saved points are cleared before the participants change, when requested.
					Basics.Util.DesignPropUtil.SaveReferencePoints(myLink, null);
				}
				// A vetoed participant change is ignored, leaving the link as it was.
				try {
					((Link)myLink.getEntity()).setParticipants(mySource, myDestination);
				} catch(VetoException) {
				}
			}

			#endregion
		}
		#endregion
	}
}
