using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using System.Collections.Generic;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class LogUserControl : UserControl
    {       
        #region public functions
        public LogUserControl()
        {
            InitializeComponent();
        }

        public bool ShowClearButton
        {
            set { this.m_ClearButton.Visible = value; }
        }

        public void AddTrace(Log.TraceRecord Trace)
        {
            m_ListView.Items.Add(GetListViewItem(Trace));            
            m_ListView.EnsureVisible(m_ListView.Items.Count - 1);            
        }        

        public void Clear()
        {
            m_ListView.BeginUpdate();
            m_ListView.Items.Clear();
            m_ListView.EndUpdate();
            m_richTextBox.Text = String.Empty;            
        }

        public void SetTraceList(ICollection<Log.TraceRecord> TraceList)
        {
            ListViewItem[] ListViewItemArray = new ListViewItem [TraceList.Count];
            int i = 0;
            foreach (Log.TraceRecord Trace in TraceList)
            {
                ListViewItemArray[i++] = GetListViewItem(Trace);
            }
            m_ListView.BeginUpdate();
            m_ListView.Items.Clear();
            m_ListView.Items.AddRange(ListViewItemArray);
            m_ListView.EndUpdate();
            m_richTextBox.Text = String.Empty;                        
        }

        #endregion

        #region things required by windows forms
        private IContainer components;
        private SplitContainer m_SplitContainer;
        private ListView m_ListView;
        private ColumnHeader m_TimeColumnHeader;
        private ColumnHeader m_CategoryColumnHeader;
        private ColumnHeader m_SubSystemColumnHeader1;
        private ColumnHeader m_SenderColumnHeader;
        private ColumnHeader m_MessageColumnHeader;
        private Button m_ClearButton;
        private RichTextBox m_richTextBox;       

        private ListViewItem GetListViewItem(Log.TraceRecord Trace)
        {
            ListViewItem item = new ListViewItem (new string [] {Trace.Time.ToString(), Trace.Category, Trace.SubSystem, Trace.Sender, Trace.Message});
            item.Tag = Trace;
            return item;
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection Items = m_ListView.SelectedItems;
            if (Items.Count > 100)
            {
                m_richTextBox.Text = "Too much text. Please select fewer list items";
                return;
            }

            StringBuilder sb = new StringBuilder();
            foreach (ListViewItem item in Items)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                    sb.AppendLine("--------------------------------");
                    sb.AppendLine();
                }
                sb.Append(item.Tag.ToString());
            }
            m_richTextBox.Text = sb.ToString();
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_SplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_ListView = new System.Windows.Forms.ListView();
            this.m_TimeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_CategoryColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_SubSystemColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.m_SenderColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_MessageColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_ClearButton = new System.Windows.Forms.Button();
            this.m_richTextBox = new System.Windows.Forms.RichTextBox();
            this.m_SplitContainer.Panel1.SuspendLayout();
            this.m_SplitContainer.Panel2.SuspendLayout();
            this.m_SplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SplitContainer
            // 
            this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_SplitContainer.Name = "m_SplitContainer";
            this.m_SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_SplitContainer.Panel1
            // 
            this.m_SplitContainer.Panel1.Controls.Add(this.m_ListView);
            // 
            // m_SplitContainer.Panel2
            // 
            this.m_SplitContainer.Panel2.Controls.Add(this.m_richTextBox);
            this.m_SplitContainer.Panel2.Controls.Add(this.m_ClearButton);
            this.m_SplitContainer.Size = new System.Drawing.Size(574, 476);
            this.m_SplitContainer.SplitterDistance = 262;
            this.m_SplitContainer.TabIndex = 0;
            this.m_SplitContainer.Text = "splitContainer1";
            // 
            // m_ListView
            // 
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_TimeColumnHeader,
            this.m_CategoryColumnHeader,
            this.m_SubSystemColumnHeader1,
            this.m_SenderColumnHeader,
            this.m_MessageColumnHeader});
            this.m_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.Location = new System.Drawing.Point(0, 0);
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.ShowItemToolTips = true;
            this.m_ListView.Size = new System.Drawing.Size(574, 262);
            this.m_ListView.TabIndex = 0;
            this.m_ListView.View = System.Windows.Forms.View.Details;
            this.m_ListView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            // 
            // m_TimeColumnHeader
            // 
            this.m_TimeColumnHeader.Text = "Time";
            this.m_TimeColumnHeader.Width = 123;
            // 
            // m_CategoryColumnHeader
            // 
            this.m_CategoryColumnHeader.Text = "Category";
            this.m_CategoryColumnHeader.Width = 88;
            // 
            // m_SubSystemColumnHeader1
            // 
            this.m_SubSystemColumnHeader1.Text = "Sub system";
            this.m_SubSystemColumnHeader1.Width = 84;
            // 
            // m_SenderColumnHeader
            // 
            this.m_SenderColumnHeader.Text = "Sender";
            this.m_SenderColumnHeader.Width = 117;
            // 
            // m_MessageColumnHeader
            // 
            this.m_MessageColumnHeader.Text = "Message";
            this.m_MessageColumnHeader.Width = 276;
            // 
            // m_ClearButton
            // 
            this.m_ClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ClearButton.Location = new System.Drawing.Point(496, 184);
            this.m_ClearButton.Name = "m_ClearButton";
            this.m_ClearButton.Size = new System.Drawing.Size(75, 23);
            this.m_ClearButton.TabIndex = 1;
            this.m_ClearButton.Text = "&Clear";
            this.m_ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // m_richTextBox
            // 
            this.m_richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_richTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.m_richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_richTextBox.Location = new System.Drawing.Point(0, 3);
            this.m_richTextBox.Name = "m_richTextBox";
            this.m_richTextBox.ReadOnly = true;
            this.m_richTextBox.Size = new System.Drawing.Size(574, 207);
            this.m_richTextBox.TabIndex = 2;
            this.m_richTextBox.Text = "";
            // 
            // LogUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_SplitContainer);
            this.Name = "LogUserControl";
            this.Size = new System.Drawing.Size(574, 476);
            this.m_SplitContainer.Panel1.ResumeLayout(false);
            this.m_SplitContainer.Panel2.ResumeLayout(false);
            this.m_SplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
