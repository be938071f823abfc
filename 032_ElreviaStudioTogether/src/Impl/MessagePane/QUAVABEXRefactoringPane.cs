/*
 * Mirrors refactoring message panes into the IDE's refactoring user interface service. When a pane
 * is added, the TreeView in its content is translated into a tree of IRefactoringNode objects, and
 * the root is registered with a TVSRefactoring object. That object drives the pane's own toolbar
 * buttons to refactor, undo and redo. Around these clicks it records a temporary file-history
 * label so the touched files can be reverted. It also deletes files that the refactoring created,
 * resynchronises the model and rebuilds the UI children from the TreeView. A static table links
 * each pane to its root node so Remove can detach it later.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using com.elrevia.refactoring.service;
using Elrevia.SCI;
using Elrevia.Studio.Refactoring;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Impl.MessagePane
{
    internal class QUAVABEXRefactoringPane
    {
        /// <summary>
        /// Static map from pane to the root IRefactoringNode registered for it. Hashtable.Add
        /// throws if the same pane is added twice before being removed.
        /// </summary>
        private static Hashtable panesToNodes = new Hashtable();

        /// <summary>
        /// Plain node used as the root when the pane content is not a TreeView with exactly one
        /// root. The Data pointer is only stored and returned here.
        /// </summary>
        private class TVSRefactoringNode : IRefactoringNode
        {
            private String title;
            private String tooltip;
            private RefactoringIcon icon;
            private IntPtr data;

            internal TVSRefactoringNode(String title, String tooltip) : this (title, tooltip, RefactoringIcon.icoNormal) {}

            internal TVSRefactoringNode(String title, String tooltip, RefactoringIcon icon)
            {
                this.title = title;
                this.tooltip = tooltip;
                this.icon = icon;
            }

            public RefactoringIcon Icon 
            {
                get { return icon; }
            }
            public String Text
            {
                get { return title; }
            }
            public String Hint
            {
                get { return tooltip; }
            }

            public IntPtr Data
            {
                get {return data;}
                set {data = value;}
            }
        }

        /// <summary>
        /// Refactoring action bound to one pane's toolbar. The undone flag switches DoRefactoring
        /// between the refactor button and the redo button, and undoFiles holds, by qualified name,
        /// the files the refactoring will touch, captured before it runs.
        /// </summary>
        private class TVSRefactoring : IRefactoring
        {
            private IRefactoringNode node;
            private IRefactoringUserInterface rui;
            private Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane;
            private ToolBarButton refactor;
            private ToolBarButton undo;
            private ToolBarButton redo;
            private Hashtable undoFiles = new Hashtable();
            private bool undone;
            /// <summary>
            /// Static, so it is shared by every TVSRefactoring instance; each new label therefore
            /// gets a distinct number for the lifetime of the process.
            /// </summary>
            private static int undoMarker = 0;
            private String undoLabel;

            internal TVSRefactoring(Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane, IRefactoringNode node) 
            {
                this.node = node;
                this.pane = pane;
                // Assumes the pane toolbar has at least three buttons in the order refactor, undo,
                // redo; fewer buttons make the indexer throw here.
                this.refactor = pane.ToolBar.Buttons[0];
                this.undo = pane.ToolBar.Buttons[1];
                this.redo = pane.ToolBar.Buttons[2];
                this.rui = ElreviaIDE.GetService(typeof(IRefactoringUserInterface)) as IRefactoringUserInterface;
            }

            /// <summary>
            /// Captures the files to protect, then clicks refactor on the first run or redo after
            /// an undo. Success is judged afterwards from button state: the action button disabled
            /// and undo enabled.
            /// </summary>
            public void DoRefactoring() 
            {
                if (!this.CanRefactor) return;

                RefillUndoFilesFromTreeView();
                // The label is created only on the first run; after an undo the existing label is
                // reused, so a later Undo reverts to the same snapshot.
                if (!undone)
                    CreateUndoLabel();

                // perform action on Conflict Pane (either refactor or redo)
                if (!undone) 
                    ((IButtonControl)refactor).PerformClick();
                else
                    ((IButtonControl)redo).PerformClick();

                // When the click has taken effect, disk changes are pulled into the model and the
                // UI children are rebuilt from the "after" side of the tree (before = false).
                if (!CanRefactor && CanUndo)
                {
                    // synchronize disk changes into Model
                    Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().synchronizeExternalChanges();
                    ReassignUINodesFromTreeNodes(false);
                }
            }

            /// <summary>
            /// Clears all UI children of the root node and re-translates the TreeView's root
            /// children, using the before or after file positions. Nothing is rebuilt when the
            /// service is missing or the tree does not have exactly one root.
            /// </summary>
            private void ReassignUINodesFromTreeNodes(bool before)
            {
                /* remove all UI notes */
                if(rui != null) {
                    rui.ClearChildren(node);

                    TreeView tv = this.pane.Content as TreeView;
                    if(tv != null && tv.Nodes.Count == 1) {
                        // translate the children of TreeView into the children of the Message Pane
                        fillNode(this.node, tv.Nodes[0].Nodes, this.rui, before);
                    }
                }
            }

            public bool CanRefactor
            {
                // After an undo, availability follows the redo button rather than the refactor
                // button.
                get {return this.undone ? this.redo.Enabled : this.refactor.Enabled;}
            }

            private void ClearUndoFiles()
            {
                this.undoFiles.Clear();
            }

            private void RefillUndoFilesFromTreeView()
            {
                ClearUndoFiles();
                RefillFromTreeViewInto(this.undoFiles, true);
            }

            /// <summary>
            /// Scans only the direct children of the single TreeView root whose image index is 2
            /// and whose tag is a PreviewInfoNode. Each one's file is added keyed by qualified
            /// name, and the first entry for a name wins. before = true passes false to
            /// getOpenInfo, and before = false passes true.
            /// </summary>
            private void RefillFromTreeViewInto(Hashtable files, bool before)
            {
                TreeView tv = this.pane.Content as TreeView;
                if(tv != null && tv.Nodes.Count == 1) {
                    foreach(TreeNode tn in tv.Nodes[0].Nodes) {
                        // is it a modifiable node?
                        if(2 == tn.ImageIndex) {
                            // refactoring related node
                            PreviewInfoNode pin = tn.Tag as PreviewInfoNode;
                            if(pin != null) {
                                OpenInfo oi = pin.getOpenInfo(!before);
                                if(oi != null) {
                                    String fileName = oi.FileQualifiedName;
                                    if (!files.ContainsKey(fileName))
                                        files.Add(fileName, oi.File);
                                }
                            }
                        }
                    }
                }
            }

            private void CreateUndoLabel()
            {
                if (undoFiles != null && undoFiles.Count > 0)
                {
                    String[] filenames = new String[undoFiles.Count];
                    undoFiles.Keys.CopyTo(filenames, 0);
                    undoMarker++;
                    // For example, the third label created in the process is "TVSRefactoring3",
                    // since GetType().Name is the nested class name.
                    undoLabel = this.GetType().Name + undoMarker.ToString();
                    IOTAFileHistoryManager fileHistory = (IOTAFileHistoryManager)ElreviaIDE.GetService(typeof(IOTAFileHistoryManager));
                    fileHistory.AddTemporaryLabel(undoLabel, filenames);
                }
            }

            /// <summary>
            /// Asks the user to confirm first; answering No leaves files, buttons and the undone
            /// flag unchanged.
            /// </summary>
            public void Undo()
            {
                if (!CanUndo) return;
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (ElreviaIDE.UIService.ShowMessage(global::Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("strUndoRefactoring"),
                    global::Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("strUndoRefactoringCaption"),
                    buttons) == DialogResult.Yes)
                {
                    IOTAFileHistoryManager fileHistory = (IOTAFileHistoryManager)ElreviaIDE.GetService(typeof(IOTAFileHistoryManager));
                    fileHistory.RevertTemporaryLabel(undoLabel);

                    // Based on the fact that the Refactoring Undo does not remove files which
                    // were created within the refactoring we perform this on the files
                    // after the Undo.
                    Hashtable newFiles = new Hashtable();
                    // newFiles holds the "after" side files. The "before" keys are subtracted
                    // below, so what remains are files present only after the refactoring, and
                    // those are deleted. For example, before {A, B} and after {A, B, C} deletes
                    // only C.
                    RefillFromTreeViewInto(newFiles, false);

                    // gather the files which existed before and now
                    foreach (String path in undoFiles.Keys)
                        if (newFiles.ContainsKey(path))
                            newFiles.Remove(path);

                    foreach (String path in newFiles.Keys)
                        ((SciFile)newFiles[path]).Delete();

                    // synchronize disk changes into Model
                    Elrevia.SCI.SciModelAccess.Model.SynchronizeSource();
                    Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().synchronizeExternalChanges();

                    // emulate the undo button click - this will rearrange the
                    // pane and leave the refactoring node
                    ((IButtonControl)this.undo).PerformClick();

                    // reassign the refactoring UI node children (by their text) to the before tree view items
                    ReassignUINodesFromTreeNodes(true);

                    // From now on CanRefactor follows the redo button, and DoRefactoring clicks
                    // redo instead of refactor.
                    this.undone = true;
                }
            }
            /// <summary>
            /// Undo is offered only once a label exists, that is, after a DoRefactoring that found
            /// at least one file to record.
            /// </summary>
            public bool CanUndo { get { return this.undo.Enabled && (null != this.undoLabel);} }

            public void Closed()
            {   // the pane has been closed by some method
                this.pane.OnClose();
            }
        }

        /**
         * Translates the tree of TreeNodes from the Conflict Pane into an IRefactoringNode.
         **/
        private static IRefactoringNode translateNode(TreeNode node, IRefactoringUserInterface rui, bool before)
        {
            RefactoringIcon icon = RefactoringIcon.icoNormal;

            // Maps the TreeView image index to an icon; index 3 and any unlisted index both give
            // icoNormal.
            switch (node.ImageIndex)
            {
                case 3:
                    icon = RefactoringIcon.icoNormal;
                    break;
                case 1:
                    icon = RefactoringIcon.icoInfo;
                    break;
                case 2: // element that can be modified in external editor
                    icon = RefactoringIcon.icoBaseText;
                    break;
                case 4:
                    icon = RefactoringIcon.icoRefactoring;
                    break;
                case 5:
                    icon = RefactoringIcon.icoJava;
                    break;
                default:
                    icon = RefactoringIcon.icoNormal;
                    break;
            }

            // Nodes whose tag carries file information for the chosen side become
            // FileRefactoringNode objects with a computed row and column; all others become plain
            // RefactoringNode objects. The node text serves as both text and hint.
            PreviewInfoNode pin = node.Tag as PreviewInfoNode;
            if(pin != null) {
                OpenInfo oi = pin.getOpenInfo(!before);
                if(oi != null && oi.File != null) {
                    int line, col;
                    translatePos(oi.File, oi.Start, out line, out col);
                    return new FileRefactoringNode(icon,
                        node.Text, node.Text,
                        oi.File.QualifiedName,
                        line, col);
                } else {
                    return new RefactoringNode(icon, node.Text, node.Text);
                }
            } else {
                // generic node
                return new RefactoringNode(icon, node.Text, node.Text);
            }
        }

        /// <summary>
        /// Converts a character offset into a row and column by counting '\n' characters before
        /// pos. For example, in "ab\ncd\nef" with pos 4: the newline at 2 is before pos, so row
        /// becomes 2 and j = 2. The next newline, at 5, stops the loop, col becomes 1 + 2 = 3 and
        /// is then decremented to 2. A null file gives 0,0, and pos 0 gives 1,1.
        /// </summary>
        private static void translatePos(SciFile file, int pos, out int row, out int col)
        {
            if(file == null) {
                row = 0;
                col = 0;
                return;
            }

            /* calculate row and column for the file stream position */
            String txt = file.GetText();
            row = 1;
            col = 1;
            if(txt != null && pos > 0) {
                int i = 0;
                int j = 0;
                i = txt.IndexOf('\n', i);
                while(i >= 0 && pos > i) {
                    row++;
                    j = i;
                    i = txt.IndexOf('\n', i + 1);
                }
                col += (pos - j);
            }
            if(col > 1) {
                col--;
            }
        }

        /// <summary>
        /// Depth-first: each child is added and then filled recursively before its next sibling,
        /// and the parent is expanded only after all of its children are in place.
        /// </summary>
        private static void fillNode(IRefactoringNode rn, TreeNodeCollection tnc, IRefactoringUserInterface rui, bool before)
        {
            foreach(TreeNode tn in tnc) {
                IRefactoringNode child = translateNode(tn, rui, before);
                rui.AddChild(rn, child);
                fillNode(child, tn.Nodes, rui, before);
            }
            rui.ExpandNode(rn);
        }


		/// <summary>
		/// Registers exactly one root with the service. It is translated from the TreeView when the
		/// content has a single root node; otherwise it is a placeholder built from the pane's
		/// title and tooltip. The children are filled in only for a translated root.
		/// </summary>
		private static IRefactoringNode addRoot(Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane, IRefactoringUserInterface rui)
		{
			IRefactoringNode root = null;
            TreeView MainTree = pane.Content as TreeView;
            if (MainTree != null)
            {
				TreeNodeCollection tnc = MainTree.Nodes;
				if(tnc.Count == 1)
				{
					root = translateNode(MainTree.Nodes[0], rui, true);
					rui.AddRootRefactoringNode(root, new TVSRefactoring(pane, root));

					// translate the children of TreeView into the children of the Message Pane
					fillNode(root, MainTree.Nodes[0].Nodes, rui, true);
				}
			}

			// create a dummy node
			if(root == null)
			{
				root = new TVSRefactoringNode(pane.Title, pane.ToolTip);
				rui.AddRootRefactoringNode(root, new TVSRefactoring(pane, root));
			}
			return root;
		}

		/// <summary>
		/// Nothing is registered or remembered when the refactoring UI service is unavailable, and
		/// Remove then finds no entry for the pane.
		/// </summary>
		internal static void Add(Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane)
		{
			IRefactoringUserInterface rui = ElreviaIDE.GetService(typeof(IRefactoringUserInterface)) 
				as IRefactoringUserInterface;
        
			if (rui != null)
			{
				// get the root node
				IRefactoringNode root = addRoot(pane, rui);
                QUAVABEXRefactoringPane.panesToNodes.Add(pane, root);
			}
		}

        internal static void Activate(Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane)
        {
            // cannot be activated by RUI
        }

        /// <summary>
        /// Detaches the pane's root from the UI service and forgets the mapping; a pane that was
        /// never added is ignored.
        /// </summary>
        internal static void Remove(Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane pane)
        {
            IRefactoringUserInterface rui = ElreviaIDE.GetService(typeof(IRefactoringUserInterface)) 
                as IRefactoringUserInterface;

            if (rui != null)
            {
                IRefactoringNode node = (IRefactoringNode)QUAVABEXRefactoringPane.panesToNodes[pane];
                if(node != null) {
                    rui.RemoveChild(node);
                    QUAVABEXRefactoringPane.panesToNodes.Remove(pane);
                }
            }
        }
    }
}
