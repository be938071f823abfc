/*
 * Base for building a WinForms TreeNode hierarchy incrementally, with each added node placed under
 * a parent found by a string key. Subclasses supply the key a node belongs under, the key under
 * which the node can itself act as a parent, and a way to create a missing parent. Parents are
 * cached in a Hashtable, and each parent created on demand is itself added through AddNode, so a
 * chain of missing ancestors is built recursively. A node whose parent cannot be created goes
 * under a fallback node, which defaults to the root.
 */
using System.Collections;
using System.Windows.Forms;

using Elrevia.SCI;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service.sfu;

namespace Elrevia.Together.Refactoring.Manager.Sfu {

    internal abstract class AbstractTreeBuilder {

        /// <summary>
        /// Shared key exposed to subclasses through FakeNodeKey.
        /// </summary>
        private const string fakeNodeKey = "$fakenodekey";
        
        private TreeNode root;
        private TreeNode fakeNode;

        protected abstract string GetParentKey(TreeNode node);
        protected abstract object GetPossibleParentKey(TreeNode node);
        protected abstract TreeNode CreateParent(string key);

        /// <summary>
        /// Maps a parent key to its TreeNode. AddNode keeps the first node registered for a key,
        /// while getParent overwrites.
        /// </summary>
        private Hashtable parents = new Hashtable();

        public AbstractTreeBuilder() {
            root = new TreeNode();
        }

        public AbstractTreeBuilder(TreeNode root) {
            this.root = root;
        }

        /// <summary>
        /// Drops the root and the parent table, so the builder must not be used after Dispose.
        /// </summary>
        public virtual void Dispose() {
            root.Nodes.Clear();
            root = null;
            if(fakeNode != null) {
                fakeNode.Nodes.Clear();
            }
            parents.Clear();
            parents = null;
        }

        /// <summary>
        /// Keeps the root and fallback nodes themselves and only empties their children and the
        /// parent table.
        /// </summary>
        public virtual void Clear() {
            if(root != null) {
                root.Nodes.Clear();
            }
            if(fakeNode != null) {
                fakeNode.Nodes.Clear();
            }
            parents.Clear();
        }

        public TreeNode Root {
            get {
                return root;
            }
        }

        public void AddNode(TreeNode node) {
            TreeNode parent = getParent(node);
            parent.Nodes.Add(node);
            // GetPossibleParentKey must return a string or null, or this cast throws.
            string parentKey = (string) GetPossibleParentKey(node);
            // The Contains check keeps Hashtable.Add from throwing on a key that is already
            // registered, for example one that getParent stored before calling AddNode.
            if(!string.IsNullOrEmpty(parentKey) && !parents.Contains(parentKey)) {
                parents.Add(parentKey, node);
            }
        }

        private TreeNode getParent(TreeNode node) {
            string key = GetParentKey(node);
            // A null key goes straight to the root without a table lookup.
            TreeNode parent = key == null ? Root : (TreeNode) parents[key];
            if(parent == null) {
                parent = CreateParent(key);
                if(parent == null) {
                    // A parent that cannot be created sends the node to the fallback node instead.
                    parent = FakeNode;
                } else {
                    // Cached before AddNode so that the recursive add finds the key already
                    // present and later nodes with this key reuse this parent.
                    parents[key] = parent;
                    AddNode(parent);
                }
            }
            return parent;
        }

        /// <summary>
        /// Keys by the file's qualified name; a missing file or an empty name gives null, which
        /// getParent maps to the root.
        /// </summary>
        protected string GetFileBasedKey(SfuResult result) {
            SciFile file = result.File;
            if(file != null) {
                string name = file.QualifiedName;
                if(!string.IsNullOrEmpty(name)) {
                    return name;
                }
            }
            return null;
        }

        protected virtual TreeNode FakeNode {
            get {
                if(fakeNode == null) {
                    fakeNode = CreateFakeNode();
                }
                return fakeNode;
            }
        }

        /// <summary>
        /// By default the fallback is the root itself. A subclass can override this to group
        /// parentless nodes elsewhere, and FakeNode caches the result on first use.
        /// </summary>
        protected virtual TreeNode CreateFakeNode() {
            return Root;
        }

        protected string FakeNodeKey {
            get {
                return fakeNodeKey;
            }
        }
    }
}
