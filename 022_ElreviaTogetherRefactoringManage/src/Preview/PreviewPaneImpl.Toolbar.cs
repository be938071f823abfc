using System.Windows.Forms;

using com.elrevia.refactoring.service;
using Elrevia.Together.Refactoring.Manager.Util;

namespace Elrevia.Together.Refactoring.Manager.Preview {
    /// <summary>
    /// The rest of PreviewPaneImpl: its toolbar with Refactor, Undo and Redo, each followed by
    /// checkState.
    /// </summary>
    internal partial class PreviewPaneImpl {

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
            btnUndo = createButton(toolBar, "preview.undo",
                new ButtonAction(new ButtonAction.DoDelegate(worker.undo),
                    new ButtonAction.CanDoDelegate(worker.canUndo),
                    new ButtonAction.UpdateDelegate(checkState)));
            btnRedo = createButton(toolBar, "preview.redo",
                new ButtonAction(new ButtonAction.DoDelegate(worker.redo),
                    new ButtonAction.CanDoDelegate(worker.canRedo),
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
