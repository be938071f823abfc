using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class DebugViewForm : Form
    {
        private IContainer components = null;
        private TabControl m_TabControl;
        private TabPage m_LogTabPage;
        private LogViewUserControl m_LogViewUserControl;      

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
            this.m_LogViewUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.LogViewUserControl();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_LogTabPage = new System.Windows.Forms.TabPage();
            this.m_TabControl.SuspendLayout();
            this.m_LogTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LogViewUserControl
            // 
            this.m_LogViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_LogViewUserControl.Location = new System.Drawing.Point(3, 3);
            this.m_LogViewUserControl.Name = "m_LogViewUserControl";
            this.m_LogViewUserControl.Size = new System.Drawing.Size(644, 414);
            this.m_LogViewUserControl.TabIndex = 0;
            // 
            // m_TabControl
            // 
            this.m_TabControl.Controls.Add(this.m_LogTabPage);
            this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabControl.Location = new System.Drawing.Point(0, 0);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            this.m_TabControl.Size = new System.Drawing.Size(658, 446);
            this.m_TabControl.TabIndex = 0;
            // 
            // m_LogTabPage
            // 
            this.m_LogTabPage.Controls.Add(this.m_LogViewUserControl);
            this.m_LogTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_LogTabPage.Name = "m_LogTabPage";
            this.m_LogTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_LogTabPage.Size = new System.Drawing.Size(650, 420);
            this.m_LogTabPage.TabIndex = 0;
            this.m_LogTabPage.Text = "Log";
            // 
            // DebugViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(658, 446);
            this.Controls.Add(this.m_TabControl);
            this.Name = "DebugViewForm";
            this.Text = "Debug view";
            this.m_TabControl.ResumeLayout(false);
            this.m_LogTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        public void AddPage(TabPage Page)
        {
            m_TabControl.TabPages.Add (Page);
        }

        public void RemovePage (TabPage Page)
        {
            m_TabControl.TabPages.Remove (Page);
        }

        public DebugViewForm(Log Log)
        {
            InitializeComponent();
            m_LogViewUserControl.Log = Log;            
        }
    }
}
