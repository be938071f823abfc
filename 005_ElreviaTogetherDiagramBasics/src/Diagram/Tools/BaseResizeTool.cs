/*
 * Forwards grid-snapped mouse events from a node-resize gesture to the resize handle's own tool.
 * On release, if the handle reports a changed size, it records the resize as an undoable command.
 * setData must run before any mouse event, because every handler uses the handle it stores. The
 * command runs inside a diagram batch: it clears one property of the owning node, marks the node
 * as user-sized and then lets the handle apply its new bounds.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
	using System.Windows.Forms;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Tools;
	using Elrevia.Together.OpenAPI3.Commands;
	using Elrevia.Together.OpenAPI3.Undo;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.Diagram;
	using Elrevia.Together.InternalAPI.Util.Undo;

	/// <summary>
	/// Tool for resizing a node.
	/// How to setData(ResizeHandle rh, Node ne).
	/// </summary>
	public class BaseResizeTool:BaseTool {
		/// <summary>
		/// Handle passed as the first setData argument; its Tool receives every snapped event, and
		/// its SizeChanged flag decides whether a command is issued.
		/// </summary>
		protected IResizeHandle myHandle;
		protected IDiagramNode myDiagramNode;

		public BaseResizeTool() : base() {
			// empty block
		}
		/// <summary>
		/// The view is cast to IDiagramView unconditionally; the `as` cast yields null when its
		/// diagram is not an IDiagramDrawing.
		/// </summary>
		protected IDiagramDrawing Diagram{
			get{
				return ((IDiagramView)DrawingView).Diagram as IDiagramDrawing;
			}
		}
		/// <summary>
		/// Expects data[0] to be the handle and data[1] the node; the handle's tool is pointed at
		/// this tool's view so both work on the same surface.
		/// </summary>
		public override void setData(params object[] data) {
			myHandle = data[0] as IResizeHandle;
			myDiagramNode = data[1] as IDiagramNode; 
			myHandle.Tool.DrawingView = DrawingView;
		}

		public override void MouseDown(MouseEventArgs evt) {
			// Snapping once and passing the same event to both the base tool and the handle tool
			// keeps their coordinates in agreement.
			MouseEventArgs newEvt = getGridSnappedMouseEvent(evt);
			base.MouseDown(newEvt);
			myHandle.Tool.MouseDown(newEvt);
		}

		public override void MouseDrag(MouseEventArgs evt) {
			MouseEventArgs newEvt = getGridSnappedMouseEvent(evt);
			base.MouseDrag(newEvt);
			myHandle.Tool.MouseDrag(newEvt);
		}
		
		public override void MouseUp(MouseEventArgs evt) {
			MouseEventArgs newEvt = getGridSnappedMouseEvent(evt);
			base.MouseUp(newEvt);
			myHandle.Tool.MouseUp(newEvt);
			// A click without an effective drag leaves SizeChanged false, so no command and no
			// undo entry are produced.
			if (myHandle.SizeChanged) {
				CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new ResizeCommand(Diagram, myHandle));
			}
		}
	}

	public class ResizeCommand:IUndoableCommand {
		//~ Static fields/initializers ...............................................

		private string myDescription;
		private IUndoContext[] myUndoContexts;

		//~ Instance fields ..........................................................

		private IResizeHandle myHandle;
		private IDiagramDrawing myDiagram;
		//~ Constructors .............................................................

		public ResizeCommand(IDiagramDrawing diagram, IResizeHandle handle) {
			myHandle = handle;
			myDiagram = diagram;

			// The user-visible command text comes from the core resources by key.
			myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Resize.Text");

			// The undo contexts are held per instance, so each command keeps the
			// context of its own diagram.
			myUndoContexts = new IUndoContext[]{UndoContext.CreateContextForDiagram(myDiagram.DiagramReference)};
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
			return myUndoContexts;
		}

		public void Execute() {
			// All model changes made by resize happen inside one diagram batch; no extra data is
			// passed.
			myDiagram.execute(new DiagramBatch(resize), null);
		}

		#endregion

		//~ Methods ..................................................................
		private void resize(params object[] data) {
			// If the owner is not a diagram node, the property and UserSize steps are skipped, but
			// the handle still applies its bounds.
			IDiagramNode node = myHandle.Owner as IDiagramNode;
			if(node != null) {
				node.ElementReference.setPropertyValue("$briefView", null);

				node.UserSize = true;
			}
			myHandle.setNewBounds();
		}
	}
}
