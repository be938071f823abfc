using System.Windows.Forms;

using com.elrevia.refactoring.service;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Refactoring.Manager.Util;

namespace Elrevia.Together.Refactoring.Manager.Preview {
    /// <summary>
    /// The rest of PreviewPaneImpl: its toolbar with Refactor, Undo and Redo, each followed by
    /// checkState.
    /// </summary>
    internal partial class PreviewPaneImpl {

        private IUndoService undoService;
        private IUndoManager undoManager;

        private void undoFinished(object sender) {
            checkState();
        }

        // Only once this pane's refactoring has run: the context is shared by every refactoring
        // with the same description.
        private bool canUndo() {
            return worker.getState() != State.INITIAL && undoManager.CanUndo();
        }

        private bool canRedo() {
            return worker.getState() != State.INITIAL && undoManager.CanRedo();
        }

        private ToolBar CreateToolbar() {
            MyToolBar toolBar = new MyToolBar();
            toolBar.Dock = DockStyle.Left;
            toolBar.Appearance = ToolBarAppearance.Flat;
            toolBar.TextAlign = ToolBarTextAlign.Right;
            toolBar.Width = 0;

            btnRefactor = createButton(toolBar, "preview.refactor",
                new ButtonAction(new ButtonAction.DoDelegate(refactor),
                    new ButtonAction.CanDoDelegate(worker.canRefactor),
                    new ButtonAction.UpdateDelegate(checkState)));
            // Undo and Redo run the refactoring's command as Edit > Undo and Redo do, in the context
            // the platform gate files it under (its description), and follow them once this pane's
            // refactoring has run.
            undoService = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
            undoManager = undoService.GetUndoManager(new UndoContext(worker.Description));
            undoService.OnUndoFinished += new UndoEventHandler(undoFinished);
            btnUndo = createButton(toolBar, "preview.undo",
                new ButtonAction(new ButtonAction.DoDelegate(undoManager.Undo),
                    new ButtonAction.CanDoDelegate(canUndo),
                    new ButtonAction.UpdateDelegate(checkState)));
            btnRedo = createButton(toolBar, "preview.redo",
                new ButtonAction(new ButtonAction.DoDelegate(undoManager.Redo),
                    new ButtonAction.CanDoDelegate(canRedo),
                    new ButtonAction.UpdateDelegate(checkState)));

            ButtonAction.addClickHandler(toolBar);
            return toolBar;
        }

        private static ToolBarButton createButton(ToolBar toolBar, string key, ButtonAction action) {
            ToolBarButton button = new MyToolBar.MyToolBarButton();
            button.Style = ToolBarButtonStyle.PushButton;
            button.Text = I18n.getInstance().loadString(key);
            button.Tag = action;
            toolBar.Buttons.Add(button);
            return button;
        }
    }
}
