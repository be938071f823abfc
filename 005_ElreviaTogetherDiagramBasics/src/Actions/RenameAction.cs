/*
 * Starts renaming a model element by opening an in-place editor. PostApply opens node editing in
 * the model tree, or the diagram's in-place editor, depending on where the action was used. The
 * two protected hooks supply the editor callbacks and return null here; RenameDiagramAction
 * overrides them to run code after the edit finishes. Links are hidden from the action, and
 * library elements cannot be renamed.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Diagram.Basics.Actions {
    public class RenameAction : BaseDiagramAction {
        public RenameAction(ActionInitializer initializer) : base(initializer) {}

        protected override bool IsVisible(IActionContext context) {
            if (context.Subject != null && LinkHelper.IsLink(context.Subject))
                return false;
            return base.IsVisible(context);
        }

        public override bool IsApplicable(IActionContext context) {
            bool isApplicable = false;
            // Uses StandardIsApplicable rather than the base IsApplicable. A diagram entity can be
            // renamed from the tree, but on a diagram only when the subject is a reference to it
            // rather than the diagram itself.
            if (null != context && base.StandardIsApplicable(context)) {
                Entity entity = GetEntity(context.Subject);
                if (IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
                    return false;
                if (entity is ReferenceCollection) {
                    if (context.UseArea == ActionUseArea.TREE)
                        isApplicable = true;
                    else if (context.UseArea == ActionUseArea.DIAGRAM)
                        isApplicable = !(context.Subject is ReferenceCollection);
                } else
                    isApplicable = true;
            }
            return isApplicable;
        }

        public override bool CanApply(IActionContext context) {
            bool canApply = false;

            Element element = GetEntity(context.Subject);
            if (null != element) {
                try {
                    // Rename permission is tested by asking whether $name could take a random
                    // 10-character value; library elements and a VetoException both give false.
                    canApply = !LibraryUtils.IsLibraryElement(element)
                            && element.canSetPropertyValue("$name", StringUtil.GenerateRandomString(10));
                } catch (VetoException) {
                }
            }

            return canApply;
        }

        public override bool Apply(IActionContext context) {
            return true;
        }

        public override void PostApply(IActionContext context) {
            Element element = context.Subject;
            if (null != element) {
                if (context.UseArea == ActionUseArea.TREE) {
                    IModelView modelVeiw = ModelViewAccess.GetInstance();
                    if (null != modelVeiw)
                        modelVeiw.ModelViewTree.EditNode(element.getUniqueName().getID(), getEditNodeHandler(element));
                }
                else if (context.UseArea == ActionUseArea.DIAGRAM)
                    DiagramDrawingManagerAccess.Manager.InplaceEditorManager.ShowInplaceEditor(element as Reference, getShapeInplaceAdapter(element));
            }
        }

        /// <summary>
        /// Hook for subclasses; the null returned here is passed straight to the in-place editor
        /// manager.
        /// </summary>
        protected virtual ShapeInplaceAdapter getShapeInplaceAdapter(Element element) {
            return null;
        }

        protected virtual EditNodeHandler getEditNodeHandler(Element element) {
            return null;
        }
    }
}
