using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.DesignPatterns.UI.Templet {
    internal class CTWTreeNode {

        #region Kind

        public enum Kind {
            TempletRoot,
            InputRoot,
            OutputRoot,
            LocalRoot,
            StatementRoot,
            Input,
            Output,
            Local,
            Statement,
            StatementProperty
        }

        #endregion
        #region Static methods

        #region CreateRoot

        /// <summary>
        /// Static Constructor for CTWTreeNode
        /// </summary>
        /// <returns>
        /// New CTWTreeNode with Kind.Root and no data.
        /// No parent, 4 children with Kinds Kind.InputRoot, Kind.OutputRoot, Kind.LocalRoot and Kind.StatementRoot.
        /// </returns>
        public static CTWTreeNode CreateRoot() {
            // The children are in this order: Input, Output, Local, Statement. Find and the wizard
            // both rely on these four roots existing.
            CTWTreeNode objRoot = new CTWTreeNode(null, Kind.TempletRoot, null);
            objRoot.m_arrChildren.Add(new CTWTreeNode(objRoot, Kind.InputRoot, null));
            objRoot.m_arrChildren.Add(new CTWTreeNode(objRoot, Kind.OutputRoot, null));
            objRoot.m_arrChildren.Add(new CTWTreeNode(objRoot, Kind.LocalRoot, null));
            objRoot.m_arrChildren.Add(new CTWTreeNode(objRoot, Kind.StatementRoot, null));
            return objRoot;
        }
        #endregion

        #endregion
        #region Class CTWTreeNode

        protected CTWTreeNode(CTWTreeNode objParent, Kind enKind, CTWTreeNodeData objData) {
            m_objParent = objParent;
            m_enKind = enKind;
            m_objData = objData;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the parent node or null, if this is a root node.
        /// </summary>
        public CTWTreeNode ParentNode {
            get {
                return m_objParent;
            }
        }

        /// <summary>
        /// Returns the number of child nodes (without recursion).
        /// </summary>
        /// <remarks>
        /// It is possible to use tn[0-(tn.Count-1)] to operate on all child nodes.
        /// </remarks>
        public int Count {
            get {
                return m_arrChildren.Count;
            }
        }

        /// <summary>
        /// Yields a child node at index nIndex.
        /// </summary>
        /// <value>The child node.</value>
        /// <remarks>
        /// The index works like in all collections. The first child is at 0,
        /// the last one at Count-1.
        /// No validity check for nIndex is performed.
        /// </remarks>
        public CTWTreeNode this[int nIndex] {
            get {
                return ((CTWTreeNode) m_arrChildren[nIndex]);
            }
        }

        /// <summary>
        /// Searches in the node's children for a child with the given kind.
        /// </summary>
        /// <param name="enKind">The child's kind.</param>
        /// <returns>The child node with the specified kind, or null if there is none.</returns>
        public CTWTreeNode Find(Kind enKind) {
            CTWTreeNode result = null;
            for (int i = 0; i < Count; ++i) {
                CTWTreeNode child = this[i];
                if (child.m_enKind == enKind) {
                    result = child;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Yields a human-readable caption for this tree node.
        /// </summary>
        public string Caption {
            get {
                string result = null;
                switch (m_enKind) {
                    case Kind.TempletRoot:
                        // simple string for root node
                        result = "Templet";
                        break;
                    case Kind.InputRoot:
                        result = "Input parameters";
                        break;
                    case Kind.OutputRoot:
                        result = "Output parameters";
                        break;
                    case Kind.LocalRoot:
                        result = "Local variables";
                        break;
                    case Kind.StatementRoot:
                        result = "Statements";
                        break;
                    case Kind.Input:
                    case Kind.Output:
                    case Kind.Local:
                    case Kind.Statement:
                    case Kind.StatementProperty:
                        // m_objData must not be null for these kinds; Add always provides it.
                        result = m_objData.GetCaption();
                        break;
                }
                return result;
            }
        }


        /// <summary>
        /// Returns the node's kind.
        /// </summary>
        public Kind NodeKind {
            get {
                return m_enKind;
            }
        }

        /// <summary>
        /// Yields the custom data representing the whole tree node
        /// </summary>
        public CTWTreeNodeData Data {
            get {
                return m_objData;
            }
        }
        #endregion

        #region FillTree

        /// <summary>
        /// Fills the given TreeNode with the visual representation for this node.
        /// </summary>
        /// <param name="tnParent">The TreeNode that will receive the children.</param>
        /// <param name="blnCreateSelf">
        /// If true, an appropriate node for this node is created with Nodes.Add(), otherwise
        /// the children are inserted directly below tnParent.
        /// </param>
        public void FillTree(TreeNode tnParent, bool blnCreateSelf) {
            TreeNode tnThis = null;
            if (blnCreateSelf) {
                // The TreeNode's Tag points back to this object, so a selected node can be mapped
                // to its model node.
                tnThis = tnParent.Nodes.Add(Caption);
                tnThis.Tag = this;
            } else {
                tnThis = tnParent;
            }

            // insert all children recursively, but always insert our own node.
            for (int i = 0; i < Count; ++i) {
                this[i].FillTree(tnThis, true);
            }
        }
        #endregion

        // modification methods:
        /*
         * Due to the nature of the wizard, there is no real parent-child relation for
         * several kinds of nodes, so we must handle them specially.
         * Adding a node:
         *  Kind.Input's, Kind.Output's or Kind.Local's can only be added to the
         *  first 3 root nodes.
         */
        #region CanAdd

        /// <summary>
        /// Checks whether this node holds the prerequisites for adding a child node
        /// </summary>
        /// <remarks>
        /// Even if this function returns true, it is possible that no node can be created
        /// (i.e. when this is root.Output and statement.add is clicked)
        /// </remarks>
        public bool CanAdd() {
            // InputRoot, OutputRoot, LocalRoot and StatementRoot fall through to true, and Add
            // creates children for them.
            bool blnResult = true;
            switch (m_enKind) {
                // add at top level is not allowed as these are not real parents :-)
                case Kind.TempletRoot:
                    blnResult = false;
                    break;

                // variables can't directly have children in the wizard
                case Kind.Input:
                case Kind.Output:
                case Kind.Local:
                // statement properties can't have children at all
                case Kind.StatementProperty:
                    blnResult = false;
                    break;
                case Kind.Statement:
                    // statements can have children
                    break;
            }
            return blnResult;
        }
        #endregion

        #region Add

        /// <summary>
        /// Adds a child node to the invocation node, if it's allowed.
        /// </summary>
        /// <returns>The created node or null.</returns>
        public CTWTreeNode Add() {
            // For any other kind, including the roots whose CanAdd is false, nothing is added and
            // null is returned.
            CTWTreeNode objResult = null;
            CTWTreeNodeData objData = null;
            switch (m_enKind) {
                case Kind.InputRoot:
                    objData = new CTWDataInput(GenerateName());
                    objResult = new CTWTreeNode(this, Kind.Input, objData);
                    break;
                case Kind.OutputRoot:
                    objData = new CTWDataOutput(GenerateName());
                    objResult = new CTWTreeNode(this, Kind.Output, objData);
                    break;
                case Kind.LocalRoot:
                    objData = new CTWDataLocal(GenerateName());
                    objResult = new CTWTreeNode(this, Kind.Local, objData);
                    break;
                case Kind.StatementRoot:
                    objData = new CTWDataStatement();
                    (objData as CTWDataStatement).Number = "" + GenerateStatementNumber();
                    objResult = new CTWTreeNode(this, Kind.Statement, objData);
                    break;
                case Kind.Statement:
                    objData = new CTWDataStatementProperty();
                    (objData as CTWDataStatementProperty).Name = GenerateName();
                    objResult = new CTWTreeNode(this, Kind.StatementProperty, objData);
                    break;
            }
            if (objResult != null) {
                m_arrChildren.Add(objResult);
            }
            return objResult;
        }
        #endregion

        #region CanDelete

        /// <summary>
        /// Checks the current node for the prerequisites to be deleted.
        /// </summary>
        /// <remarks>
        /// Even if this function returns true, it is possible that the node
        /// can't be deleted due to unrelated reasons.
        /// (i.e. no valid node selected)
        /// </remarks>
        public bool CanDelete() {
            // Root sections are fixed; only items and statement properties can be removed.
            bool blnResult = true;
            switch (m_enKind) {
                // forbid deletion of root nodes
                case Kind.TempletRoot:
                case Kind.InputRoot:
                case Kind.OutputRoot:
                case Kind.LocalRoot:
                case Kind.StatementRoot:
                    blnResult = false;
                    break;
            }
            return blnResult;
        }
        #endregion

        #region Delete

        /// <summary>
        /// Deletes this node (out of the tree)
        /// </summary>
        public void Delete() {
            if (ParentNode != null) {
                // Only the parent's list changes. The node keeps its own parent reference and its
                // children.
                ParentNode.m_arrChildren.Remove(this);
            }
        }
        #endregion

        #region GenerateName

        /// <summary>
        /// Generates a unique name for the child nodes of a certain node.
        /// </summary>
        /// <remarks>For example, generates 'Var1', 'Prop2', 'InputParam37' etc.</remarks>
        private string GenerateName() {
            string strResult = null;
            string strPrefix = null;
            int i = 0;
            switch (m_enKind) {
                case Kind.InputRoot:
                    strPrefix = "InputParam";
                    break;
                case Kind.OutputRoot:
                    strPrefix = "OutputParam";
                    break;
                case Kind.LocalRoot:
                    strPrefix = "Var";
                    break;
                case Kind.Statement:
                    strPrefix = "Prop";
                    break;
            }
            // Tries suffixes from 1 to 92 and takes the first one no child uses, for example Var1,
            // Var2 → Var3. If all 92 are taken, the last one tried (suffix 92) is returned even
            // though it already exists.
            for (i = 1; i < 93; i++) {
                strResult = strPrefix + i;
                bool blnFound = false;
                for (int j = 0; j < Count; ++j) {
                    CTWTreeNode node = this[j];
                    string nodeName = null;
                    // The children must carry data of the type that fits this node's kind, or the
                    // cast gives null and reading Name throws.
                    switch (m_enKind) {
                        case Kind.InputRoot:
                            nodeName = (node.Data as CTWDataInput).Name;
                            break;
                        case Kind.OutputRoot:
                            nodeName = (node.Data as CTWDataOutput).Name;
                            break;
                        case Kind.LocalRoot:
                            nodeName = (node.Data as CTWDataLocal).Name;
                            break;
                        case Kind.Statement:
                            nodeName = (node.Data as CTWDataStatementProperty).Name;
                            break;
                    }
                    if (strResult.Equals(nodeName)) {
                        blnFound = true;
                        break;
                    }
                }
                if (!blnFound) {
                    break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// Generates a unique number for the newly created statement node
        /// </summary>
        /// <remarks>When new statement nodes are added to the StatementRoot, this method
        /// iterates over all children of that node, and determines the currently
        /// highest integer value (based on 0). This number plus 10 is returned
        /// and may be used for the new statement node.</remarks>
        private int GenerateStatementNumber() {
            int nHighest = 0;
            for (int i = 0; i < Count; ++i) {
                CTWTreeNode node = this[i];
                string nodeNumber = (node.Data as CTWDataStatement).Number;
                int number = 0;
                // A number that cannot be parsed counts as 0, so it never raises the maximum.
                try {
                    number = int.Parse(nodeNumber);
                } catch (Exception) {}
                if (number >= nHighest) {
                    nHighest = number;
                }
            }
            // One more than the step above the highest: numbers 10 and 30 give 40, and no
            // statements give 10.
            return nHighest + 10;
        }
        #endregion

        #region Attributes

        private Kind m_enKind;
        // data: NULL; InputData; OutputData; LocalData; StatementData; StatementPropertyData
        private CTWTreeNodeData m_objData;
        private CTWTreeNode m_objParent;
        private ArrayList m_arrChildren = new ArrayList();

        #endregion
    }
}
