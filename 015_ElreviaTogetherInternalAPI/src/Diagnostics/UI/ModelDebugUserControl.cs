/*
 * Shows a debug model tree in an upper pane and a list of model trace events in a lower pane.
 * FillFromModel rebuilds the tree under a "Model" root, and TraverseTree recurses depth-first
 * through the DebugTreeNode children. Each child list is copied into an ArrayList while holding a
 * lock on the ModelAccess instance. The tree nodes are then built from that copy outside the lock.
 * AddTraceModel appends one row per event, and the Clear button empties only that list.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class ModelDebugUserControl : UserControl
    {
        /// <summary>
        /// Fills the columns Time, Category, Event, Detail and Sender in header order. Sender is
        /// the full type name of objSender, so objSender must not be null.
        /// </summary>
        public void AddTraceModel(System.Object objSender, String sCategory, String sEvent, String sText)
        {
            ListViewItem lvi = new ListViewItem(DateTime.Now.ToLongTimeString(), 0);
            lvi.SubItems.Add(sCategory);
            lvi.SubItems.Add(sEvent);
            lvi.SubItems.Add(sText);
            lvi.SubItems.Add(objSender.GetType().FullName);
            this.lvwModelTrace.BeginUpdate();
            this.lvwModelTrace.Items.Add(lvi);
            this.lvwModelTrace.EndUpdate();
        }
        /// <summary>
        /// Clears the tree first, so repeated calls replace the tree rather than append to it.
        /// </summary>
        public void FillFromModel(DebugModelTree mtree)
        {
            System.Windows.Forms.TreeNode tnode;
            System.Collections.IList clist;
            int i, count;

            try
            {
                tvwModel.BeginUpdate();
                tvwModel.Nodes.Clear();
                tnode = tvwModel.Nodes.Add("Model");
                // lock the model so that elements are not modified while reading
                Model model = ModelAccess.getInstance();
                // Holds the lock only while copying. The loop then walks a snapshot, so later
                // changes to the model do not alter this iteration.
                lock (model)
                {
                    clist = new System.Collections.ArrayList(mtree.getChildren());
                }
                count = clist.Count;
                for (i = 0; i < count; i++)
                {
                    // A child that is not a DebugTreeNode becomes null, and TraverseTree then
                    // throws on it; the catch below logs that exception.
                    TraverseTree(clist[i] as DebugTreeNode, tnode);
                }
            }
            catch (System.Exception e)
            {
                // Catches failures from any depth of the recursion. Nodes added before the failure
                // stay in the tree.
                GlobalLog.Instance.TraceException(
                    "Diagnoctics", this, e);
            }
            finally
            {
                // Runs even after a failure, so the tree always resumes repainting.
                tvwModel.EndUpdate();
            }
        }

        /// <summary>
        /// Example: an element A with children B and C yields Model &gt; A &gt; B and Model &gt; A
        /// &gt; C.
        /// </summary>
        private void TraverseTree(DebugTreeNode debugTreeNode,
            System.Windows.Forms.TreeNode tnode)
        {
            Elrevia.Together.OpenAPI3.Model.Elements.Element el = debugTreeNode.getElement();
            // Reassigns tnode so that the recursion attaches children under the new node.
            tnode = tnode.Nodes.Add(el.ToString());
            System.Collections.IList clist;
            {
                Model model = ModelAccess.getInstance();
                // The lock is taken and released per node, so it is never held while tree nodes
                // are added.
                lock (model)
                {
                    clist = new System.Collections.ArrayList(debugTreeNode.getChildren());
                }
            }
            if (clist != null)
            {
                int count = clist.Count;
                for (int i = 0; i < count; i++)
                {
                    // This direct cast throws InvalidCastException on a foreign child, and
                    // FillFromModel logs it.
                    TraverseTree((DebugTreeNode)clist[i], tnode);
                }
            }
        }
        public ModelDebugUserControl()
        {
            InitializeComponent();
            // The Click handler is attached here, not in InitializeComponent.
            btnClearModel.Click += new EventHandler(btnClearModel_Click);
        }

        private void btnClearModel_Click(object sender, EventArgs e)
        {
            lvwModelTrace.BeginUpdate();
            lvwModelTrace.Items.Clear();
            lvwModelTrace.EndUpdate();
        }

        /// <summary>
        /// Same pattern as the other controls: releases the designer container, then the base class
        /// disposes the children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private TreeView tvwModel;
        private Panel pnlModelTrace;
        private Button btnClearModel;
        private ListView lvwModelTrace;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader9;
        #region Component Designer generated code

        //<summary>
        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        //</summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvwModel = new System.Windows.Forms.TreeView();
            this.pnlModelTrace = new System.Windows.Forms.Panel();
            this.lvwModelTrace = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.btnClearModel = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlModelTrace.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvwModel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlModelTrace);
            this.splitContainer1.Size = new System.Drawing.Size(377, 343);
            this.splitContainer1.SplitterDistance = 131;
            this.splitContainer1.TabIndex = 0;
            // 
            // lvwModelTrace
            // 
            this.lvwModelTrace.AllowColumnReorder = true;
            this.lvwModelTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwModelTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader9});
            this.lvwModelTrace.GridLines = true;
            this.lvwModelTrace.Location = new System.Drawing.Point(8, 8);
            this.lvwModelTrace.Name = "lvwModelTrace";
            this.lvwModelTrace.Size = new System.Drawing.Size(361, 160);
            this.lvwModelTrace.TabIndex = 0;
            this.lvwModelTrace.UseCompatibleStateImageBehavior = false;
            this.lvwModelTrace.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Time";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Category";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Event";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Detail";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Sender";
            this.columnHeader9.Width = 100;
            // 
            // btnClearModel
            // 
            this.btnClearModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearModel.Location = new System.Drawing.Point(289, 176);
            this.btnClearModel.Name = "btnClearModel";
            this.btnClearModel.Size = new System.Drawing.Size(75, 23);
            this.btnClearModel.TabIndex = 1;
            this.btnClearModel.Text = "Clear";
            // 
            // pnlModelTrace
            // 
            this.pnlModelTrace.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlModelTrace.Controls.Add(this.btnClearModel);
            this.pnlModelTrace.Controls.Add(this.lvwModelTrace);
            this.pnlModelTrace.Dock = DockStyle.Fill;
            this.pnlModelTrace.Location = new System.Drawing.Point(0, 0);
            this.pnlModelTrace.Name = "pnlModelTrace";
            this.pnlModelTrace.Size = new System.Drawing.Size(377, 208);
            this.pnlModelTrace.TabIndex = 6;
            // 
            // tvwModel
            // 
            this.tvwModel.Dock = DockStyle.Fill;
            this.tvwModel.Location = new System.Drawing.Point(0, 0);
            this.tvwModel.Name = "tvwModel";
            this.tvwModel.Size = new System.Drawing.Size(377, 131);
            this.tvwModel.TabIndex = 6;
            // 
            // ModelDebugUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ModelDebugUserControl";
            this.Size = new System.Drawing.Size(377, 343);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.pnlModelTrace.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.f.load_resources(this);
        }

        #endregion
    }
}
