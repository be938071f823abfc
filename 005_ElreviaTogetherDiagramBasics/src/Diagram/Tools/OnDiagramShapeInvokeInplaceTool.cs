/*
 * Instead of the in-place editor, runs the registered "$rename_diagram" action for the clicked
 * element when the mouse is released. The action runs as an undoable action only if it exists and
 * is both applicable and allowed in a diagrams-area context. The factory returns a new tool each
 * time.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
    public class OnDiagramShapeInvokeInplaceTool : InvokeInplaceTool {
        public OnDiagramShapeInvokeInplaceTool() {
        }
        public override void MouseUp(MouseEventArgs evt) {
            // base.MouseUp is not called, so the inherited in-place editor is not shown.
            Activatable = false;
            IAction renameAction = ActionsAccess.ActionRegistry.GetAction("$rename_diagram");
            if (renameAction != null) {
                IActionContext context = ActionsAccess.ContextCreator.CreateContext(
                    ActionUseArea.DIAGRAMS_AREA, (Element) DiagramElement.ElementReference);
                if (renameAction.IsApplicable(context) && renameAction.CanApply(context)) {
                    ActionsUtil.ExecuteUndoableAction(renameAction, context);
                }
            }
        }
    }

    public class OnDiagramShapeInvokeInplaceToolFactory : IToolFactory {
        internal OnDiagramShapeInvokeInplaceToolFactory() {
        }

        #region IToolFactory Members
        public ITool createTool() {
            return new OnDiagramShapeInvokeInplaceTool();
        }
        #endregion
    }
}
