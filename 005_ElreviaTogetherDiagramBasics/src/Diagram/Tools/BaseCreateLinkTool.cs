/*
 * An interactive tool that draws a new link between diagram nodes and then creates the link or
 * offers a menu for it. Before creation starts, mouse moves and drag-overs find and highlight a
 * possible source node. A mouse down on that node starts creation, and movement of more than five
 * pixels starts a rubber-band polyline that is drawn with XOR. While dragging, clicks over a
 * destination add bend points. A mouse up after dragging ends creation, and createLink either runs
 * the toolbox action as an undoable step or shows a context menu built from the collected source,
 * destination and points.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
	public class BaseCreateLinkTool : BaseTool, IAutoScrollClient
	{
		/// <summary>
		/// Compared with the context's UseArea in createLink to tell a toolbox-started creation
		/// from a diagram-started one.
		/// </summary>
		private static readonly ActionUseArea ToolboxUseArea = (ActionUseArea)8;
		private static readonly ActionUseArea DiagramUseArea = (ActionUseArea)256;
		private AutoScroller myScroller;
		/// <summary>
		/// Set on the first move beyond the threshold. MouseUp ends creation only when this is
		/// true, so a plain click leaves creation running.
		/// </summary>
		private bool myDragStarted;
		private bool myCreationStarted;
		protected IDiagramElement mySourceNode;
		protected IDiagramElement myDestNode;
		private Point downPoint = Point.Empty;
		private Point myLastPoint = Point.Empty;
		private bool isSingleSegment;
		private Point mySourcePoint = Point.Empty;
		private Point myDestPoint = Point.Empty;
		/// <summary>
		/// The rubber-band polyline on screen. It starts as two copies of the start point, and its
		/// last entry always holds the current mouse point.
		/// </summary>
		private ArrayList myDrawPoints;
		/// <summary>
		/// The actual link geometry: the source point, any clicked bend points and the destination
		/// point, passed on as $points.
		/// </summary>
		private ArrayList myLinkPoints;
		private Pen pen = new Pen(Color.Black);
		/// <summary>
		/// Set when the view scrolls so that the next move or deactivate skips the XOR redraw that
		/// would normally erase the previous line.
		/// </summary>
		private bool myDontEraseOldRubberline;
		private IActionContext myContext;
		private Elrevia.Together.Diagram.Basics.Actions.ICreateElementAction myAction;
		/// <summary>
		/// When true, the first node picked becomes the link Source; when false, it becomes the
		/// Destination.
		/// </summary>
		private bool myOutgoing = true;
		protected IDiagramDrawing Diagram
		{
			get
			{
				return this.DiagramView.Diagram;
			}
		}
		protected IDiagramView DiagramView
		{
			get
			{
				return (IDiagramView)base.DrawingView;
			}
		}
		protected bool CreationStarted
		{
			get
			{
				return this.myCreationStarted;
			}
		}
		protected internal IDiagramElement SourceNode
		{
			get
			{
				return this.mySourceNode;
			}
			set
			{
				this.mySourceNode = value;
			}
		}
		protected IDiagramElement DestNode
		{
			get
			{
				return this.myDestNode;
			}
			set
			{
				this.myDestNode = value;
			}
		}
		protected Point SourcePoint
		{
			get
			{
				return this.mySourcePoint;
			}
			set
			{
				this.mySourcePoint = value;
			}
		}
		protected Point DestPoint
		{
			get
			{
				return this.myDestPoint;
			}
			set
			{
				this.myDestPoint = value;
			}
		}
		protected Elrevia.Together.Diagram.Basics.Actions.ICreateElementAction Action
		{
			get
			{
				return this.myAction;
			}
		}
		private bool AutoScrollEnabled
		{
			get
			{
				return this.myScroller.AutoScrollEnabled;
			}
			set
			{
				this.myScroller.AutoScrollEnabled = value;
			}
		}
		public virtual Point LastActualPoint
		{
			get
			{
				return this.myLastPoint;
			}
			// Overwrites the last draw point, so myDrawPoints must already exist; startCreation
			// creates it.
			set
			{
				this.myLastPoint = value;
				this.myDrawPoints[this.myDrawPoints.Count - 1] = this.myLastPoint;
			}
		}
		public bool OutgoingLink
		{
			get
			{
				return this.myOutgoing;
			}
			set
			{
				this.myOutgoing = value;
			}
		}
		public BaseCreateLinkTool(bool isSingleSgmnt)
		{
			this.isSingleSegment = isSingleSgmnt;
			this.myScroller = new AutoScroller(this);
		}
		public BaseCreateLinkTool() : this(false)
		{
		}
		/// <summary>
		/// Expects the action context at index 0 and the create action at index 1; any other types
		/// make the casts throw.
		/// </summary>
		public override void setData(params object[] data)
		{
			this.myContext = (IActionContext)data[0];
			this.myAction = (Elrevia.Together.Diagram.Basics.Actions.ICreateElementAction)data[1];
		}
		public override void MouseDown(MouseEventArgs evt)
		{
			base.MouseDown(evt);
			this.downPoint = new Point(evt.X, evt.Y);
			try
			{
				if (this.CreationStarted)
				{
					// Bend points are recorded only while the pointer is over an acceptable
					// destination node, and the point goes into both the drawn line and the link
					// geometry.
					if (this.DestNode != null)
					{
						this.myDrawPoints.Add(new Point(evt.X, evt.Y));
						this.myLinkPoints.Add(new Point(evt.X, evt.Y));
					}
				}
				else if (this.SourceNode != null)
				{
					this.startCreation(evt.X, evt.Y);
					this.myLastPoint = new Point(evt.X, evt.Y);
					this.AutoScrollEnabled = true;
					this.myDragStarted = false;
				}
			}
			catch (System.Exception exception)
			{
				GlobalLog.Instance.TraceException("DiagramBasics", this, exception);
			}
		}
		public override void MouseMove(MouseEventArgs evt)
		{
			base.MouseMove(evt);
			try
			{
				if (this.CreationStarted)
				{
					// For example, after a press at (100,100), a move to (104,103) is ignored
					// while a move to (106,100) starts the drag; after that every move is handled.
					if (this.myDragStarted || System.Math.Abs(evt.X - this.downPoint.X) > 5 || System.Math.Abs(evt.Y - this.downPoint.Y) > 5)
					{
						IDiagramElement diagramElement = this.findSuitableDestNode(evt.X, evt.Y);
						// Because the line is XOR-drawn, the first draw erases the old line before
						// LastActualPoint changes, and the second draw shows the new one.
						if (!this.myDontEraseOldRubberline)
						{
							this.drawPolyLine();
						}
						else
						{
							this.myDontEraseOldRubberline = false;
						}
						this.myDragStarted = true;
						this.LastActualPoint = new Point(evt.X, evt.Y);
						// The new candidate and the previous destination are both passed before
						// myDestNode is replaced.
						Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.highlightNode(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, diagramElement, this.myDestNode);
						this.myDestNode = diagramElement;
						this.drawPolyLine();
					}
				}
				else
				{
					this.findAndHighlightSourceNode(evt.X, evt.Y);
				}
			}
			catch (System.Exception exception)
			{
				GlobalLog.Instance.TraceException("DiagramBasics", this, exception);
			}
		}
		public override void MouseDrag(MouseEventArgs evt)
		{
			this.MouseMove(evt);
		}
		public override void MouseUp(MouseEventArgs evt)
		{
			try
			{
				base.Activatable = true;
				this.AutoScrollEnabled = false;
				// A release without a drag does nothing beyond switching off auto-scroll.
				if (this.CreationStarted && this.myDragStarted)
				{
					this.endCreation(evt.X, evt.Y);
				}
			}
			catch (System.Exception ex)
			{
				DebugMonitor.Trace(this, DebugMonitor.TraceCategory.ToolSystem, "Create Link Tool", "ex = " + ex.Message + "  " + ex.StackTrace);
			}
		}
		public override void DragOver(DragEventArgs evt)
		{
			base.DragOver(evt);
			this.findAndHighlightSourceNode(evt.X, evt.Y);
		}
		/// <summary>
		/// Unlike MouseDown, a drop starts creation without setting the last point or enabling
		/// auto-scroll.
		/// </summary>
		public override void DragDrop(DragEventArgs evt)
		{
			this.downPoint = new Point(evt.X, evt.Y);
			if (this.SourceNode != null)
			{
				this.startCreation(evt.X, evt.Y);
			}
		}
		/// <summary>
		/// The source highlight is removed here, which is why deactivate only clears it when
		/// creation never started.
		/// </summary>
		protected void startCreation(int x, int y)
		{
			this.SourcePoint = new Point(x, y);
			this.myLinkPoints = new ArrayList();
			this.myLinkPoints.Add(this.SourcePoint);
			Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.removeHighlight(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, this.SourceNode);
			this.myCreationStarted = true;
			this.myDrawPoints = new ArrayList();
			this.myDrawPoints.Add(new Point(x, y));
			// The second copy is the movable end that LastActualPoint overwrites, while the first
			// stays anchored at the source.
			this.myDrawPoints.Add(new Point(x, y));
			base.Activatable = true;
		}
		protected void endCreation(int x, int y)
		{
			this.DestPoint = new Point(x, y);
			// Avoids a duplicate end point. Example: source (10,10) plus a bend click at (50,50),
			// then release at (50,50), keeps two points. With only the source point, the release
			// point is always added.
			if (this.myLinkPoints.Count < 2 || !this.myLinkPoints[this.myLinkPoints.Count - 1].Equals(this.DestPoint))
			{
				this.myLinkPoints.Add(this.DestPoint);
			}
			// deactivate erases the rubber line and clears highlights before the link is built.
			this.deactivate();
			Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.removeHighlight(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, this.DestNode);
			this.createLink();
		}
		/// <summary>
		/// There are three outcomes. A toolbox start with a destination copies the context,
		/// completes the toolbox action and runs it as an undoable step. A toolbox start without a
		/// destination shows a menu with the diagram as subject and the action attached. Any other
		/// start shows a menu whose subject is the destination element, or the diagram when there
		/// is none.
		/// </summary>
		protected virtual void createLink()
		{
			if (this.myContext != null && this.myContext.UseArea == ToolboxUseArea)
			{
				if (this.DestNode != null)
				{
					this.myContext = ActionsAccess.ContextCreator.CreateContext(this.myContext);
					this.PrepareContextForCreate(this.myContext, null, null);
					ActionsAccess.ToolboxManager.ActionCompleted();
					ActionsUtil.ExecuteUndoableAction(this.myAction, this.myContext);
					return;
				}
				this.myContext = ActionsAccess.ContextCreator.CreateContext(DiagramUseArea, false);
				this.PrepareContextForCreate(this.myContext, this.Diagram.DiagramReference, this.myAction);
				ActionsAccess.ToolboxManager.ActionCompleted();
				this.DiagramView.ShowContextMenu(this.DestPoint, this.myContext);
				return;
			}
			else
			{
				Element element = (this.DestNode != null) ? this.DestNode.ElementReference : this.Diagram.DiagramReference;
				this.myContext = ActionsAccess.ContextCreator.CreateContext(DiagramUseArea, false);
				this.PrepareContextForCreate(this.myContext, element, null);
				this.DiagramView.ShowContextMenu(this.DestPoint, this.myContext);
				return;
			}
		}
		protected virtual void PrepareContextForCreate(IActionContext context, Element subject, Elrevia.Together.Diagram.Basics.Actions.ICreateElementAction action)
		{
			Element source = this.SourceNode.ElementReference;
			Element element = (this.DestNode != null) ? this.DestNode.ElementReference : null;
			Hashtable hashtable = new Hashtable();
			hashtable["$diagram"] = this.Diagram.DiagramReference;
			hashtable["$diagramRegistrationClass"] = this.Diagram.DiagramReference.getMetaInfo().TheRegistrationClass;
			// Source and Destination swap when OutgoingLink is false, and $subject falls back to
			// whichever element ended up as Source.
			hashtable["Source"] = (this.OutgoingLink ? source : element);
			hashtable["Destination"] = (this.OutgoingLink ? element : source);
			hashtable["$subject"] = ((subject != null) ? subject : hashtable["Source"]);
			hashtable["LINK_CREATE_ACTION"] = action;
			hashtable["LINK_OUTGOING"] = this.OutgoingLink;
			hashtable["$points"] = this.calculatePoints();
			// The bounds are a zero-size rectangle at the release point.
			hashtable["$bounds"] = new Rectangle(this.DestPoint, Size.Empty);
			// A fresh entity template is added only when the context has none.
			if (context.Template == null)
			{
				hashtable["$template"] = ModelAccess.getInstance().createEntityTemplate();
			}
			ActionsAccess.ContextCreator.AddContextParameters(context, hashtable);
		}
		public override void deactivate()
		{
			base.deactivate();
			this.AutoScrollEnabled = false;
			if (this.myDrawPoints != null)
			{
				if (this.LastActualPoint != Point.Empty)
				{
					this.myDrawPoints.Add(this.LastActualPoint);
				}
				if (!this.myDontEraseOldRubberline)
				{
					this.drawPolyLine();
				}
			}
			// When a destination exists, only its highlight is cleared here and the method returns
			// at once.
			if (this.DestNode != null)
			{
				Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.removeHighlight(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, this.DestNode);
				return;
			}
			if (this.SourceNode != null && !this.myCreationStarted)
			{
				Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.removeHighlight(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, this.SourceNode);
			}
		}
		public override void ScrollValueChanged()
		{
			this.myDontEraseOldRubberline = true;
		}
		/// <summary>
		/// Each consecutive pair of points is drawn with XOR, so drawing the same list twice
		/// restores the original pixels; callers pair an erase with a redraw.
		/// </summary>
		private void drawPolyLine()
		{
			Point point = (Point)this.myDrawPoints[0];
			Point empty = Point.Empty;
			for (int i = 1; i < this.myDrawPoints.Count; i++)
			{
				empty = (Point)this.myDrawPoints[i];
				base.DrawingView.getViewGraphics().DrawXORLine(this.pen, point, empty);
				point = empty;
			}
		}
		/// <summary>
		/// Hook for subclasses; the default returns the tool's own point list itself, not a copy.
		/// </summary>
		protected virtual System.Collections.IList calculatePoints()
		{
			return this.myLinkPoints;
		}
		private void findAndHighlightSourceNode(int x, int y)
		{
			try
			{
				IDiagramElement diagramElement = this.findSuitableSourceNode(x, y);
				Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.highlightNode(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, diagramElement, this.SourceNode);
				this.SourceNode = diagramElement;
			}
			catch (System.Exception ex)
			{
				DebugMonitor.Trace(this, DebugMonitor.TraceCategory.ToolSystem, "Create Link Tool", "findAndHighlightSourceNode ex = " + ex.Message + "  " + ex.StackTrace);
			}
		}
		private IDiagramElement findSuitableSourceNode(int x, int y)
		{
			Elrevia.Together.DrawingSurface.ApplicableShape applicableShape = null;
			// Without both an action and a context, the third checker stays null and any visible,
			// non-property element can become the source.
			if (this.myAction != null && this.myContext != null)
			{
				applicableShape = new Elrevia.Together.DrawingSurface.ApplicableShape(delegate(Elrevia.Together.DrawingSurface.IShape shape)
				{
					return this.IsNodeSuitableAsParticipant(shape, true);
				});
			}
			Elrevia.Together.DrawingSurface.ApplicableShape[] shapes = new Elrevia.Together.DrawingSurface.ApplicableShape[]
			{
				SkipReferencedPropertyElement.Checker, 
				VisibleElement.Checker, 
				applicableShape
			};
			Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement diagramElement = this.Diagram.findElement(this.Diagram.RootDiagramNode, x, y, shapes);
			// Each hit also records the found node as Source and $subject in the context, so later
			// acceptance checks see the current candidate.
			if (diagramElement != null && this.myContext != null)
			{
				Entity elementEntity = diagramElement.ElementEntity;
				Hashtable hashtable = new Hashtable();
				hashtable["$diagram"] = this.Diagram.DiagramReference;
				hashtable["$diagramRegistrationClass"] = this.Diagram.DiagramReference.getPropertyValue("$registrationClass");
				hashtable["$subject"] = elementEntity;
				hashtable["Source"] = elementEntity;
				ActionsAccess.ContextCreator.AddContextParameters(this.myContext, hashtable);
			}
			return diagramElement;
		}
		private IDiagramElement findSuitableDestNode(int x, int y)
		{
			Elrevia.Together.DrawingSurface.ApplicableShape applicableShape = null;
			if (this.myAction != null && this.myContext != null)
			{
				applicableShape = new Elrevia.Together.DrawingSurface.ApplicableShape(delegate(Elrevia.Together.DrawingSurface.IShape shape)
				{
					return this.IsNodeSuitableAsParticipant(shape, false);
				});
			}
			Elrevia.Together.DrawingSurface.ApplicableShape[] shapes = new Elrevia.Together.DrawingSurface.ApplicableShape[]
			{
				SkipReferencedPropertyElement.Checker, 
				VisibleElement.Checker, 
				applicableShape
			};
			return this.Diagram.findElement(this.Diagram.RootDiagramNode, x, y, shapes);
		}
		private bool IsNodeSuitableAsParticipant(Elrevia.Together.DrawingSurface.IShape shape, bool sourceKind)
		{
			bool result = false;
			IDiagramElement diagramElement = shape as IDiagramElement;
			Entity elementEntity = diagramElement.ElementEntity;
			// The node is tested as the link's source when the role it would take is Source. For
			// example, with OutgoingLink false, a node searched as the source becomes the
			// Destination, so the destination check runs.
			if ((sourceKind && this.OutgoingLink) || (!sourceKind && !this.OutgoingLink))
			{
				result = this.myAction.CanAcceptSource(this.myContext, elementEntity);
			}
			else
			{
				// The destination check runs as a batch through the model transaction helper, and
				// its object result is unboxed to bool.
				result = (bool)ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(this.checkDestNode), new object[]
				{
					diagramElement
				});
			}
			return result;
		}
		private object checkDestNode(params object[] data)
		{
			IDiagramElement diagramElement = data[0] as IDiagramElement;
			Entity elementEntity = diagramElement.ElementEntity;
			// Both the tool's own position-aware hook and the action must accept the node, with
			// the current mouse point as its position.
			return this.CanAcceptDestination(this.myContext, diagramElement, this.LastActualPoint) && this.myAction.CanAcceptDestination(this.myContext, elementEntity);
		}
		/// <summary>
		/// Default accepts every node; subclasses can refuse a node based on the node itself or the
		/// drop point.
		/// </summary>
		protected virtual bool CanAcceptDestination(IActionContext context, IDiagramElement dst, Point atPoint)
		{
			return true;
		}
		public virtual void OnScroll(Point location, Point delta)
		{
			Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement diagramElement = this.findSuitableDestNode(location.X, location.Y);
			Elrevia.Together.Diagram.Basics.Diagram.Tools.HighlightUtil.highlightNode(base.DrawingView as Elrevia.Together.Diagram.Basics.Diagram.IDiagramView, diagramElement, this.myDestNode);
			this.myDestNode = diagramElement;
			// The moving end is shifted by the scroll delta. For example, location (200,150) with
			// delta (0,20) gives a last point of (200,170).
			this.LastActualPoint = new Point(location.X + delta.X, location.Y + delta.Y);
			if (!this.myDontEraseOldRubberline)
			{
				this.drawPolyLine();
			}
		}
	}
}
