using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using System.Text.RegularExpressions;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    public class FilteredLogViewUserControl : UserControl
    {       
        public FilteredLogViewUserControl()
        {
            InitializeComponent();
        }

        #region filter handling stuff        
        public void Clear()
        {
            m_Log.Clear();
            UpdateList();
        }

        public void AddTrace(Log.TraceRecord Trace)
        {
            m_Log.AddLast (Trace);
            if (CheckTrace (Trace))
            {
                m_logUserControl.AddTrace (Trace);
            }
        }

        private bool CheckTrace (Log.TraceRecord Trace)
        {
            RegexOptions RegexOption = RegexOptions.None;
            if (m_checkBoxCaseSensitive.Checked == false)
            {                
                RegexOption |= RegexOptions.IgnoreCase;                                
            }            
            if (!Regex.IsMatch(Trace.Category, m_CategoryMask, RegexOption))
            {
                return false;
            }            
            if (!Regex.IsMatch(Trace.SubSystem, m_SubSystemMask, RegexOption))
            {
                return false;
            }            
            if (!Regex.IsMatch(Trace.Sender, m_SenderMask, RegexOption))
            {
                return false;
            }            
            return true;
        }

        private void UpdateList()
        {            
            Cursor oldCursor = TopLevelControl.Cursor;
            TopLevelControl.Cursor = Cursors.WaitCursor;            
            LinkedList<Log.TraceRecord> TraceList = new LinkedList<Log.TraceRecord>();
            foreach (Log.TraceRecord Trace in m_Log)
            {
                if (CheckTrace (Trace))
                {
                    TraceList.AddLast (Trace);
                }
            }          
            m_logUserControl.SetTraceList (TraceList);
            TopLevelControl.Cursor = oldCursor;            
        }

        private void m_ButtonClearFilters_Click(object sender, EventArgs e)
        {
            m_textBoxCategory.Text = String.Empty;
            m_CategoryMask = String.Empty;            
            m_textBoxSubSystem.Text = String.Empty;
            m_SubSystemMask = String.Empty;            
            m_textBoxSender.Text = String.Empty;
            m_SenderMask = String.Empty;            
            UpdateList();
        }

        private void m_textBoxCategory_Leave(object sender, EventArgs e)
        {
            if (m_textBoxCategory.Text != m_CategoryMask)
            {
                m_CategoryMask = m_textBoxCategory.Text;
                try
                {
                    new Regex(m_CategoryMask);
                }                
                catch (ArgumentException)
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
                    m_CategoryMask = String.Empty;
                    m_textBoxCategory.Text = String.Empty;
                }
                UpdateList();
            }
        }

        private void m_textBoxCategory_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && m_textBoxCategory.Text != m_CategoryMask)
            {
                m_CategoryMask = m_textBoxCategory.Text;                
                try
                {
                    new Regex(m_CategoryMask);                    
                }
                catch (ArgumentException )
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                    m_CategoryMask = String.Empty;                    
                    m_textBoxCategory.Text = String.Empty;
                }
                UpdateList();                
            }
        }

        private void m_textBoxSubSystem_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && m_textBoxSubSystem.Text != m_SubSystemMask)
            {
                m_SubSystemMask = m_textBoxSubSystem.Text;
                try
                {
                    new Regex(m_SubSystemMask);
                }
                catch (ArgumentException )
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
                    m_SubSystemMask = String.Empty;
                    m_textBoxSubSystem.Text = String.Empty;
                }
                UpdateList();
            }
        }

        private void m_textBoxSubSystem_Leave(object sender, EventArgs e)
        {
            if (m_textBoxSubSystem.Text != m_SubSystemMask)
            {
                m_SubSystemMask = m_textBoxSubSystem.Text;
                try
                {
                    new Regex(m_SubSystemMask);
                }
                catch (ArgumentException)
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
                    m_SubSystemMask = String.Empty;
                    m_textBoxSubSystem.Text = String.Empty;
                }
                UpdateList();
            }
        }

        private void m_textBoxSender_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && m_textBoxSender.Text != m_SenderMask)
            {
                m_SenderMask = m_textBoxSender.Text;
                try
                {
                    new Regex(m_SenderMask);
                }
                catch (ArgumentException )
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
                    m_SenderMask = String.Empty;
                    m_textBoxSender.Text = String.Empty;
                }
                UpdateList();
            }
        }

        private void m_textBoxSender_Leave(object sender, EventArgs e)
        {
            if (m_textBoxSender.Text != m_SenderMask)
            {
                m_SenderMask = m_textBoxSender.Text;
                try
                {
                    new Regex(m_SenderMask);
                }
                catch (ArgumentException )
                {
                    MessageBox.Show("Incorrect mask entered", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
                    m_SenderMask = String.Empty;
                    m_textBoxSender.Text = String.Empty;
                }
                UpdateList();
            }
        }
        #endregion               

        #region things required by windows forms
        private System.ComponentModel.IContainer components;
        private TextBox m_textBoxCategory;
        private GroupBox groupBox1;
        private Label label2;
        private Label label1;
        private Button m_ButtonClearFilters;
        private TextBox m_textBoxSender;
        private TextBox m_textBoxSubSystem;
        private Label label3;
        private string m_CategoryMask = String.Empty;
        private string m_SubSystemMask = String.Empty;
        private string m_SenderMask = String.Empty;
        private LogUserControl m_logUserControl;
        private LinkedList<Log.TraceRecord> m_Log = new LinkedList<Log.TraceRecord> ();
        private CheckBox m_checkBoxCaseSensitive;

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
            this.m_textBoxCategory = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
            this.m_ButtonClearFilters = new System.Windows.Forms.Button();
            this.m_textBoxSender = new System.Windows.Forms.TextBox();
            this.m_textBoxSubSystem = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_logUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.LogUserControl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_textBoxCategory
            // 
            this.m_textBoxCategory.Location = new System.Drawing.Point(69, 19);
            this.m_textBoxCategory.Name = "m_textBoxCategory";
            this.m_textBoxCategory.Size = new System.Drawing.Size(154, 20);
            this.m_textBoxCategory.TabIndex = 0;
            this.m_textBoxCategory.Leave += new System.EventHandler(this.m_textBoxCategory_Leave);
            this.m_textBoxCategory.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxCategory_KeyUp);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_checkBoxCaseSensitive);
            this.groupBox1.Controls.Add(this.m_ButtonClearFilters);
            this.groupBox1.Controls.Add(this.m_textBoxSender);
            this.groupBox1.Controls.Add(this.m_textBoxSubSystem);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_textBoxCategory);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(613, 106);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filters (regex syntax)";
            // 
            // m_checkBoxCaseSensitive
            // 
            this.m_checkBoxCaseSensitive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_checkBoxCaseSensitive.AutoSize = true;
            this.m_checkBoxCaseSensitive.Location = new System.Drawing.Point(506, 22);
            this.m_checkBoxCaseSensitive.Name = "m_checkBoxCaseSensitive";
            this.m_checkBoxCaseSensitive.Size = new System.Drawing.Size(90, 17);
            this.m_checkBoxCaseSensitive.TabIndex = 4;
            this.m_checkBoxCaseSensitive.Text = "Case sensitive";
            this.m_checkBoxCaseSensitive.CheckedChanged += new System.EventHandler(this.m_checkBoxCaseSensitive_CheckedChanged);
            // 
            // m_ButtonClearFilters
            // 
            this.m_ButtonClearFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonClearFilters.Location = new System.Drawing.Point(521, 70);
            this.m_ButtonClearFilters.Name = "m_ButtonClearFilters";
            this.m_ButtonClearFilters.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonClearFilters.TabIndex = 7;
            this.m_ButtonClearFilters.Text = "Clear filters";
            this.m_ButtonClearFilters.Click += new System.EventHandler(this.m_ButtonClearFilters_Click);
            // 
            // m_textBoxSender
            // 
            this.m_textBoxSender.Location = new System.Drawing.Point(69, 71);
            this.m_textBoxSender.Name = "m_textBoxSender";
            this.m_textBoxSender.Size = new System.Drawing.Size(154, 20);
            this.m_textBoxSender.TabIndex = 5;
            this.m_textBoxSender.Leave += new System.EventHandler(this.m_textBoxSender_Leave);
            this.m_textBoxSender.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxSender_KeyUp);
            // 
            // m_textBoxSubSystem
            // 
            this.m_textBoxSubSystem.Location = new System.Drawing.Point(69, 45);
            this.m_textBoxSubSystem.Name = "m_textBoxSubSystem";
            this.m_textBoxSubSystem.Size = new System.Drawing.Size(154, 20);
            this.m_textBoxSubSystem.TabIndex = 4;
            this.m_textBoxSubSystem.Leave += new System.EventHandler(this.m_textBoxSubSystem_Leave);
            this.m_textBoxSubSystem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxSubSystem_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Sender:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Subsystem:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Category:";
            // 
            // m_logUserControl
            // 
            this.m_logUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_logUserControl.Location = new System.Drawing.Point(0, 113);
            this.m_logUserControl.Name = "m_logUserControl";
            this.m_logUserControl.Size = new System.Drawing.Size(613, 355);
            this.m_logUserControl.TabIndex = 3;
            // 
            // FilteredLogViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_logUserControl);
            this.Controls.Add(this.groupBox1);
            this.Name = "FilteredLogViewUserControl";
            this.Size = new System.Drawing.Size(613, 468);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private void m_checkBoxCaseSensitive_CheckedChanged(object sender, EventArgs e)
        {
            UpdateList();
        }
        #endregion
    }
}
