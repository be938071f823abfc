/*
 * Tree view that mirrors a refactoring worker's preview hierarchy and opens source locations on
 * double-click. The constructor copies the PreviewInfoNode tree depth-first into TreeNodes, each
 * keeping its PreviewInfoNode in Tag and getting an icon chosen by its kind. A double-click reads
 * that Tag back and opens the file range for the state before or after the refactoring, depending
 * on whether the worker has finished.
 */
using System;
using System.Windows.Forms;

using Elrevia.SCI;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;

namespace Elrevia.Together.Refactoring.Manager.Preview {
    internal class PreviewTree : TreeView {

        private const string vsViewKindCode = "{7651A701-06E5-11D1-8EBD-00A0C90F26EA}";

        private RefactoringWorker Worker;
        
        public PreviewTree(RefactoringWorker Worker) {
            this.Worker = Worker;
            // The worker's PreviewRoot is used without a null check.
            PreviewInfoNode tree = Worker.PreviewRoot;
            Dock = DockStyle.Fill;
            ImageList = PreviewImages.Instance.Images;
            TreeNode root = CreateNode(tree);
            // The whole subtree is built under the root before the root is attached to the view.
            AddChidren(root);
            Nodes.Add(root);

            DoubleClick += new EventHandler(PreviewTree_DoubleClick);
        }

        /// <summary>
        /// Recurses depth-first, adding children in index order from 0 to ChildCount - 1, so the
        /// tree's depth sets the recursion depth.
        /// </summary>
        private void AddChidren(TreeNode node) {
            // CreateNode always stores the PreviewInfoNode in Tag, which makes this cast hold.
            PreviewInfoNode parent = (PreviewInfoNode) node.Tag;
            for(int i = 0; i < parent.ChildCount; i++) {
                PreviewInfoNode child = parent.getChild(i);
                TreeNode cn = CreateNode(child);
                node.Nodes.Add(cn);
                AddChidren(cn);
            }
        }

        private TreeNode CreateNode(PreviewInfoNode nodeInfo) {
            TreeNode node = new TreeNode(nodeInfo.Text);
            int imageIndex = getImageIndex(nodeInfo);
            // A negative index marks an unmapped kind, which keeps the node's default image.
            if(imageIndex >= 0) {
                node.ImageIndex = imageIndex;
                node.SelectedImageIndex = imageIndex;
            }
            node.Tag = nodeInfo;
            return node;
        }

        /// <summary>
        /// Maps each known kind to its icon index; TEXT nodes get the usage icon, and any other
        /// kind gives -1.
        /// </summary>
        private int getImageIndex(PreviewInfoNode nodeInfo) {
            if (nodeInfo.Kind == NodeKind.ROOT) {
                return PreviewImages.Instance.PreviewRootIndex;
            }
            if (nodeInfo.Kind == NodeKind.FILE) {
                return PreviewImages.Instance.PreviewFileIndex;
            }
            if (nodeInfo.Kind == NodeKind.TEXT) {
                return PreviewImages.Instance.PreviewUsageIndex;
            }
            if (nodeInfo.Kind == NodeKind.WARNING) {
                return PreviewImages.Instance.PreviewWarningIndex;
            }
            if (nodeInfo.Kind == NodeKind.INFO) {
                return PreviewImages.Instance.PreviewInfoIndex;
            }
            if (nodeInfo.Kind == NodeKind.ERROR) {
                return PreviewImages.Instance.PreviewErrorIndex;
            }
            return -1;
        }

        private void PreviewTree_DoubleClick(object sender, EventArgs e) {
            TreeNode node = SelectedNode;
            if(node != null) {
                PreviewInfoNode nodeInfo = node.Tag as PreviewInfoNode;
                if(nodeInfo != null) {
                    // Errors from opening are logged, not passed to the WinForms event loop.
                    try {
                        // A DONE worker opens locations as they are after the refactoring; any
                        // other state opens them as they were before.
                        Open(nodeInfo, Worker.getState() == State.DONE);
                    } catch(Exception exc) {
                        Logger.getLogger().severe(new Exception("PreviewTree_DoubleClick", exc));
                    }
                }
            }
        }

        private void Open(PreviewInfoNode nodeInfo, bool after) {
            OpenInfo info = nodeInfo.getOpenInfo(after);
            if (info != null) {
                SciFile file = info.File;
                // No open info, no file, or a deleted file means nothing is opened.
                if (file == null || file.IsDeleted) {
                    return;
                }
                // Opens the file and selects the range from Start to End.
                Util.SfuUtil.Open(file, info.Start, info.End);
            }
        }
    }
}
