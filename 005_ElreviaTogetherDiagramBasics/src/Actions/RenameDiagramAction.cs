/*
 * Renames diagrams and, afterwards, reopens the renamed diagram if it was open. Each hook creates
 * a PostRenameHandler when editing starts, which records the renamed diagram and the diagram
 * active at that moment. When the tree or in-place edit finishes, the handler reopens the renamed
 * diagram and then the previously active one.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.Diagram.Basics.Actions {
    public class RenameDiagramAction : RenameAction {
        public RenameDiagramAction(ActionInitializer initializer) : base(initializer) {}

        override protected ShapeInplaceAdapter getShapeInplaceAdapter(Element element) {
            return new PostRenameHandler(element);
        }

        override protected EditNodeHandler getEditNodeHandler(Element element) {
            PostRenameHandler phndl = new PostRenameHandler(element);
            return new EditNodeHandler(phndl.OnEditNodeFinished);
        }

        private class PostRenameHandler : ShapeInplaceAdapter {
            private ReferenceCollection myRC;
            private ReferenceCollection myActiveRC;

            internal PostRenameHandler(Element element) {
                ReferenceCollection rc = ModelSearchHelper.GetEntity(element) as ReferenceCollection;
                // Nothing is recorded unless the subject's entity is a diagram that is currently
                // activated. If the renamed diagram is also the active one, only it is reopened.
                bool bOpen = rc != null && DiagramManagerAccess.Manager.getActivatedDiagram(rc) != null;
                if (bOpen) {
                    myRC = rc;
                    myActiveRC = DiagramManagerAccess.Manager.ActiveDiagram.DiagramReference;
                    if (myActiveRC == myRC)
                        myActiveRC = null;
                }
            }

            public override void OnEditFinished(string newText) {
                base.OnEditFinished(newText);
                openDiagram();
            }

            internal void OnEditNodeFinished(EditNodeHandler innerHandler, params object[] parameters) {
                try {
                    // Runs the tree's own finish handler first and then reopens. Any exception
                    // from either step is swallowed and stops the reopening.
                    innerHandler.Invoke(null, parameters);

                    openDiagram();
                }
                catch {
                }
            }

            private void openDiagram() {
                if (myRC != null) {
                    DiagramManagerAccess.Manager.openDiagram(myRC);
                    if (myActiveRC != null)
                        DiagramManagerAccess.Manager.openDiagram(myActiveRC);
                }
            }
        }
    }
}
