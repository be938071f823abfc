/*
 * Message pane that shows one refactoring's preview tree and toolbar in the IDE message pane area.
 * init supplies the worker that the title, tooltip, project, content and toolbar state all read,
 * and show then registers the pane with MessagePaneManager under RefactoringPaneType. The toolbar
 * and the tree are both built lazily on first access and cached. Closing detaches the
 * undo-finished handler and calls the worker's cleanup. The static closeAllPerformed removes every
 * finished refactoring pane of this type.
 */
using System.Windows.Forms;

using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.Refactoring.Manager.Util;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Manager.Preview {
    internal partial class PreviewPaneImpl : MessagePaneBase, RefactoringPreviewPane {

        /// <summary>
        /// Null until init is called; Content, ToolTip and SciProject check for null, but Title,
        /// checkState and OnClose dereference it.
        /// </summary>
        private com.elrevia.refactoring.service.RefactoringWorker worker = null;
        
        private ToolBar toolbar;
        private PreviewTree tree;

        private ToolBarButton btnRefactor;
        private ToolBarButton btnUndo;
        private ToolBarButton btnRedo;

        public PreviewPaneImpl() {
        }

        void RefactoringPreviewPane.init(RefactoringWorker worker) {
            this.worker = worker;
        }

        void RefactoringPreviewPane.show() {
            MessagePaneManager.Instance.AddPane(this, PaneType);
        }

        public override string Title {
            get {
                return worker.Name;
            }
        }

        public override ToolBar ToolBar {
            get {
                // Built once; checkState runs right after so the new buttons start enabled to
                // match the worker and undo state.
                if(toolbar == null) {
                    toolbar = CreateToolbar();
                    checkState();
                }
                return toolbar;
            }
        }

        /// <summary>
        /// Refactor follows worker.canRefactor, while Undo and Redo follow canUndo and canRedo.
        /// </summary>
        private void checkState() {
            btnRefactor.Enabled = worker.canRefactor();
            btnUndo.Enabled = canUndo();
            btnRedo.Enabled = canRedo();
        }
        
        public override Control Content {
            get {
                if(tree == null) {
                    // With no worker yet, a fresh empty TreeView is returned and nothing is
                    // cached, so a call after init still builds the real PreviewTree.
                    if( worker == null) {
                        return new System.Windows.Forms.TreeView();
                    }
                    tree = new PreviewTree(worker);
                    // Expanded fully so every file and usage of the preview is visible at once.
                    tree.ExpandAll();
                }
                return tree;
            }
        }

        public override void OnClose() {
            // Detaches undoFinished so a closed pane stops receiving undo notifications; the
            // handler is only removed when an undo service is present.
            if(undoService != null) {
                undoService.OnUndoFinished -= new UndoEventHandler(undoFinished);
            }
            worker.cleanup();
            base.OnClose();
        }

        public override string ToolTip {
            get {
                if(worker != null) {
                    return worker.Description;
                }
                // Without a worker the tooltip falls back to the localized default string.
                return I18n.getInstance().loadString("refactoring.tooltip.default");
            }
        }

        /// <summary>
        /// The refactoring itself runs in AbstractRefactoring.performRefactoring, given this pane's
        /// worker.
        /// </summary>
        private void refactor() {
            com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(worker);
        }

        protected override SciProject SciProject {
            get {
                if (worker != null) {
                    return worker.Parameters.Project;
                }
                return null;
            }
        }

        protected override string IdPrefix {
            get {
                // The runtime type's full name, so a subclass would get its own prefix.
                return GetType().FullName;
            }
        }

        protected override Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePaneType PaneType {
            get {
                return RefactoringPaneType.Instance;
            }
        }

        public static void closeAllPerformed() {
            int size = MessagePaneManager.Instance.GetSize(RefactoringPaneType.Instance);
            // Panes are fetched by index from the last one down, so a removal only shifts
            // panes that have already been visited.
            for(int i = size - 1; i >= 0; i--) {
                PreviewPaneImpl preview = MessagePaneManager.Instance.GetPane(RefactoringPaneType.Instance, i) as PreviewPaneImpl;
                // Only panes whose worker reports DONE are removed; panes of other classes,
                // without a worker, or still in progress stay open.
                if(preview != null && preview.worker != null && preview.worker.getState() == State.DONE) {
                    MessagePaneManager.Instance.RemovePane(preview, RefactoringPaneType.Instance);
                }
            }
        }
    }
}
