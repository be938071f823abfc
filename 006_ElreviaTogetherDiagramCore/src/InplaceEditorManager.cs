/*
 * Shows at most one inplace text editor over a diagram shape and delivers its result back to that
 * shape. Both ShowInplaceEditor paths check IsInplaceAllowed, find the shape's IShapeInplace, and
 * ask the diagram registry for an editor by its Type. When an editor exists, they dispose any
 * current editor and store the view, editor and shape. Only then do they place the editor, sized
 * and positioned for the view's zoom and origin. A finish or focus loss passes the typed value to
 * the shape after disposal, while a cancel just disposes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Diagram;

using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;

namespace Elrevia.Together.Diagram.Core {

	///<summary> Implements IInplaceEditorManager interface </summary>
	public class InplaceEditorManager : IInplaceEditorManager {

		/// <summary>
		/// Only one editor is active at a time; showing another disposes the previous one before
		/// these fields are overwritten.
		/// </summary>
		private IInplaceEditor myEditor;
		private IDiagramView myDiagView;
		private IShapeInplace myShapeInplace;

		private DiagramManager myDiagramManager;



		internal InplaceEditorManager(DiagramManager diagramManager) {
			myDiagramManager = diagramManager;
		}

		///<inheritdoc/>
		public IInplaceEditor GetInplaceEditor()
		{
			return myEditor;
		}

		///<inheritdoc/>
		public bool ShowInplaceEditor(IDiagramView diagView, IDiagramElement diagElement, Point shapePoint) {
			bool result = false;

			// A refused element leaves any editor already shown untouched.
			if (!IsInplaceAllowed(diagElement))
				return false;

			//Find IShapeInplace instance for the given point

			IShapeInplace shapeInplace = diagElement.getShapeInplace(shapePoint);

			if (shapeInplace != null) {
				IInplaceEditor ed = myDiagramManager.Registry.getInplaceEditor(shapeInplace.Type);
				if (ed != null) {
					// Must run before the fields are overwritten, because disposal detaches
					// through the old view and editor.
					disposeInplaceEditor();
					myDiagView = diagView;
					myEditor = ed;
					myShapeInplace = shapeInplace;

					showInplaceEditorControl();
					result = true;
				}
			}
			return result;
		}

		///<inheritdoc/>
		public bool ShowInplaceEditor(Reference reference) {
			return ShowInplaceEditor(reference, null);
		}

		///<inheritdoc/>
		public bool ShowInplaceEditor(Reference reference,
											ShapeInplaceAdapter shapeInplaceAdapter) {
			bool result = false;

			ReferenceCollection refColl = reference.getReferenceCollection();

			IDiagramDrawing diagram = myDiagramManager.getActivatedDiagram(refColl);
			// Only a diagram that is already activated for the reference's collection can host the
			// editor.
			if (diagram == null) return false;

			IDiagramElement diagElem = diagram.getDiagramElement(reference.getUniqueName().getID());

			IDiagramView diagView = myDiagramManager.getDiagramView(refColl);

			if (diagElem == null || diagView == null) return false;

			if (!IsInplaceAllowed(diagElem)) return false;

			IShapeInplace diagElemShapeInplace = diagElem.BaseShapeInplace;

			if (diagElemShapeInplace != null) {

				IShapeInplace shapeInplace = diagElemShapeInplace;

				// When an adapter is given, it wraps the element's base inplace, and its Type
				// chooses the editor and receives the result.
				if (shapeInplaceAdapter != null) {
					shapeInplaceAdapter.ShapeInplace = diagElemShapeInplace;
					shapeInplace = shapeInplaceAdapter;
				}

				IInplaceEditor ed = myDiagramManager.Registry.getInplaceEditor(shapeInplace.Type);
				if (ed != null) {
					disposeInplaceEditor();
					myDiagView = diagView;
					myEditor = ed;
					myShapeInplace = shapeInplace;

					showInplaceEditorControl();
					result = true;
				}
			}
			return result;
		}

		///<inheritdoc/>
		public bool IsInplaceEditorShown(IDiagramView diagView) {
			// True only when an editor is currently shown in that same view instance.
			return myDiagView == diagView;
		}

		private bool IsInplaceAllowed(IDiagramElement diagElement) {
			if (diagElement == null) return false;

			Entity parent = ModelSearchHelper.FindParentByMetaclass(diagElement.ElementEntity,
														"Package",
														"Project");

			// An element whose nearest enclosing Package or Project has a "$libraryImport" value
			// is treated as read-only.
			if (parent != null && parent.getPropertyValue("$libraryImport") != null) {
				//The diagram belongs to the imported library
				//Such diagrams should be ReadOnly
				return false;
			}

			IActionContext context = ActionsAccess.ContextCreator.CreateContext(
												Elrevia.Together.OpenAPI3.Actions.ActionUseArea.MODELTREE,
												diagElement.ElementEntity);

			// Editing is allowed only when the "$fake_edit_inplace" action passes its visibility
			// constraints for this element in the model-tree context.
			bool result = ActionsAccess.ActionRegistry.CheckVisibilityConstraints(ActionsAccess.ActionRegistry.GetAction("$fake_edit_inplace"), context);
			if (!result) return false;

			// Elements hidden by the diagram's filters are not editable.
			if (diagElement.Diagram.DiagramVisibility.IsElementFiltered(diagElement)) return false;

			return true;
		}

		private bool isProjectCheckoutRequired(Entity entity) {
			return false;
		}

		private void showInplaceEditorControl() {

			// Font and bounds are scaled by the view's zoom factor so the editor lines up with the
			// drawn shape.
			myEditor.setFont(ZoomHelper.scale(myShapeInplace.Font, myDiagView.ZoomFactor));

			Rectangle shapeInpRect = myShapeInplace.Bounds;
			shapeInpRect = ZoomHelper.roundScale(shapeInpRect, myDiagView.ZoomFactor);
			Point graphOrigin = myDiagView.getGraphicsOrigin();
			// The scaled rectangle is moved by the graphics origin; a scaled rectangle at (40, 30)
			// with origin (-100, -50) ends at (-60, -20).
			shapeInpRect.Offset(graphOrigin.X, graphOrigin.Y);

			myEditor.setBounds(shapeInpRect);
			myEditor.Value = myShapeInplace.Text;
			myEditor.ToolTip = myShapeInplace.ToolTip;

			// These handlers stay attached until disposeInplaceEditor removes them.
			myEditor.InplaceFinished += new InplaceEventHandler(OnInplaceFinished);
			myEditor.InplaceFocusLost += new InplaceEventHandler(OnInplaceFocusLost);
			myEditor.InplaceCanceled += new InplaceEventHandler(OnInplaceCanceled);

			myDiagView.showExternalControl(myEditor.getControl());
		}

		private void disposeInplaceEditor() {
			if (myEditor == null)
				return;

			// Removing with new delegate instances works because delegates with the same target
			// and method compare equal.
			myEditor.InplaceFinished -= new InplaceEventHandler(OnInplaceFinished);
			myEditor.InplaceFocusLost -= new InplaceEventHandler(OnInplaceFocusLost);
			myEditor.InplaceCanceled -= new InplaceEventHandler(OnInplaceCanceled);

			myDiagView.disposeExternalControl(myEditor.getControl());
			// Clears the control's parent so it is detached from the view.
			myEditor.getControl().Parent = null;

			myDiagView = null;
			myEditor = null;
			myShapeInplace = null;
		}

		private void OnInplaceFinished(IInplaceEditor editor) {
			string val = editor.Value;
			// The value and shape are captured first, because disposal sets myShapeInplace to
			// null.
			IShapeInplace save_inplace = myShapeInplace;

			disposeInplaceEditor();

			// The shape is told after disposal, so anything it does in response no longer sees
			// this editor as shown.
			save_inplace.OnEditFinished(val);
		}

		private void OnInplaceFocusLost(IInplaceEditor editor) {
			// Losing focus commits the typed value in the same way as finishing.
			string val = editor.Value;
			IShapeInplace save_inplace = myShapeInplace;

			disposeInplaceEditor();

			save_inplace.OnEditFinished(val);
		}

		private void OnInplaceCanceled(IInplaceEditor editor) {
			// A cancel drops the typed value, and the shape is not notified.
			disposeInplaceEditor();
		}
	}
}
