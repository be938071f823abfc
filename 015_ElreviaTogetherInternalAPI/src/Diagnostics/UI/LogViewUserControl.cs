/*
 * Shows the traces of a Log in five tabbed views and lets the user edit the log's importance
 * level. Assigning the Log property subscribes to its OnTrace event, and each trace is then passed
 * to all five views. The Clear button empties all five views. The level box is applied on a Return
 * key-up or when focus leaves it, through UpdateLevel, which checks the text and writes it back to
 * the Log only when the value changed. The property has no getter, and until a Log is assigned,
 * UpdateLevel does nothing.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class LogViewUserControl : System.Windows.Forms.UserControl
    {
        public LogViewUserControl()
        {
            InitializeComponent();
        }
        private Log m_Log;
        public Log Log
        {
            set
            {
                m_Log = value;
                // The value is dereferenced at once, so assigning null throws here.
                m_Log.OnTrace += new OnTraceHandler(Log_OnTrace);
                // Starts the box in step with the log so UpdateLevel's later comparison has a
                // matching baseline.
                m_textBoxLevel.Text = m_Log.ImportanceLevel.ToString();
            }
        }

        /// <summary>
        /// Runs once per trace raised by the Log, giving each tab its own copy to show or filter.
        /// </summary>
        private void Log_OnTrace(Log.TraceRecord Trace)
        {
            m_AllLogUserControl.AddTrace(Trace);
            m_CategoryLogViewUserControl.AddTrace(Trace);
            m_SubSystemLogViewUserControl.AddTrace(Trace);
            m_SenderLogViewUserControl.AddTrace(Trace);
            m_FilteredLogViewUserControl.AddTrace(Trace);
        }

        private void m_ButtonClear_Click(object sender, EventArgs e)
        {
            m_AllLogUserControl.Clear();
            m_CategoryLogViewUserControl.Clear();
            m_SubSystemLogViewUserControl.Clear();
            m_SenderLogViewUserControl.Clear();
            m_FilteredLogViewUserControl.Clear();
        }

        /// <summary>
        /// Only Return applies the value; other keys just edit the text.
        /// </summary>
        private void m_textBoxLevel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                UpdateLevel();
            }
        }

        /// <summary>
        /// Applying on focus loss keeps a typed value from being silently dropped.
        /// </summary>
        private void m_textBoxLevel_Leave(object sender, EventArgs e)
        {
            UpdateLevel();
        }

        /// <summary>
        /// Example: with level 3, "5" sets 5; "abc" throws in Parse and "-2" fails the sign check,
        /// so both show the message and restore "3"; " 05" parses to 5 and the box is rewritten as
        /// "5".
        /// </summary>
        private void UpdateLevel()
        {
            // Without a Log there is no current level to fall back on.
            if (m_Log == null)
            {
                return;
            }
            int level = m_Log.ImportanceLevel;
            try
            {
                level = int.Parse(m_textBoxLevel.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("Non-negative integer must be entered", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                level = m_Log.ImportanceLevel;
            }
            if (level < 0)
            {
                MessageBox.Show("Non-negative integer must be entered", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                level = m_Log.ImportanceLevel;
            }
            m_textBoxLevel.Text = level.ToString();
            // Assigns only on a real change, so leaving the box untouched does not reset the Log's
            // level.
            if (level != m_Log.ImportanceLevel)
            {
                m_Log.ImportanceLevel = level;
            }
        }

        /// <summary>
        /// On explicit disposal, releases the designer container, then lets the base class dispose
        /// the child controls.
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
        private TabControl m_TabControl;
        /// <summary>
        /// Each of these five views receives every trace and every Clear.
        /// </summary>
        private LogUserControl m_AllLogUserControl;
        private CategoryCategorizedLogViewUserControl m_CategoryLogViewUserControl;
        private SubSystemCategorizedLogViewUserControl m_SubSystemLogViewUserControl;
        private SenderCategorizedLogViewUserControl m_SenderLogViewUserControl;
        private FilteredLogViewUserControl m_FilteredLogViewUserControl;
        private TabPage m_AllTabPage;
        private TabPage m_CategoryTabPage;
        private TabPage m_SenderTabPage;
        private TabPage m_SubSystemTabPage;
        private TabPage m_FilteredTabPage;
        private Button m_ButtonClear;
        private TextBox m_textBoxLevel;
        private Label label1;

        //<summary>
        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        //</summary>
        private void InitializeComponent()
        {
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_AllTabPage = new System.Windows.Forms.TabPage();
            this.m_AllLogUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.LogUserControl();
            this.m_CategoryTabPage = new System.Windows.Forms.TabPage();
            this.m_CategoryLogViewUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.CategoryCategorizedLogViewUserControl();
            this.m_SubSystemTabPage = new System.Windows.Forms.TabPage();
            this.m_SubSystemLogViewUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.SubSystemCategorizedLogViewUserControl();
            this.m_SenderTabPage = new System.Windows.Forms.TabPage();
            this.m_SenderLogViewUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.SenderCategorizedLogViewUserControl();
            this.m_FilteredTabPage = new System.Windows.Forms.TabPage();
            this.m_FilteredLogViewUserControl = new Elrevia.Together.InternalAPI.Diagnostics.UI.FilteredLogViewUserControl();
            this.m_ButtonClear = new System.Windows.Forms.Button();
            this.m_textBoxLevel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TabControl.SuspendLayout();
            this.m_AllTabPage.SuspendLayout();
            this.m_CategoryTabPage.SuspendLayout();
            this.m_SubSystemTabPage.SuspendLayout();
            this.m_SenderTabPage.SuspendLayout();
            this.m_FilteredTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TabControl
            // 
            this.m_TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabControl.Controls.Add(this.m_AllTabPage);
            this.m_TabControl.Controls.Add(this.m_CategoryTabPage);
            this.m_TabControl.Controls.Add(this.m_SubSystemTabPage);
            this.m_TabControl.Controls.Add(this.m_SenderTabPage);
            this.m_TabControl.Controls.Add(this.m_FilteredTabPage);
            this.m_TabControl.Location = new System.Drawing.Point(0, 0);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            this.m_TabControl.Size = new System.Drawing.Size(614, 406);
            this.m_TabControl.TabIndex = 0;
            // 
            // m_AllTabPage
            // 
            this.m_AllTabPage.Controls.Add(this.m_AllLogUserControl);
            this.m_AllTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_AllTabPage.Name = "m_AllTabPage";
            this.m_AllTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_AllTabPage.Size = new System.Drawing.Size(606, 380);
            this.m_AllTabPage.TabIndex = 0;
            this.m_AllTabPage.Text = "All";
            // 
            // m_AllLogUserControl
            // 
            this.m_AllLogUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_AllLogUserControl.Location = new System.Drawing.Point(3, 3);
            this.m_AllLogUserControl.Name = "m_AllLogUserControl";
            this.m_AllLogUserControl.Size = new System.Drawing.Size(600, 374);
            this.m_AllLogUserControl.TabIndex = 0;
            // 
            // m_CategoryTabPage
            // 
            this.m_CategoryTabPage.Controls.Add(this.m_CategoryLogViewUserControl);
            this.m_CategoryTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_CategoryTabPage.Name = "m_CategoryTabPage";
            this.m_CategoryTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_CategoryTabPage.Size = new System.Drawing.Size(606, 380);
            this.m_CategoryTabPage.TabIndex = 1;
            this.m_CategoryTabPage.Text = "Category";
            // 
            // m_CategoryLogViewUserControl
            // 
            this.m_CategoryLogViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CategoryLogViewUserControl.Location = new System.Drawing.Point(3, 3);
            this.m_CategoryLogViewUserControl.Name = "m_CategoryLogViewUserControl";
            this.m_CategoryLogViewUserControl.Size = new System.Drawing.Size(600, 374);
            this.m_CategoryLogViewUserControl.TabIndex = 0;
            // 
            // m_SubSystemTabPage
            // 
            this.m_SubSystemTabPage.Controls.Add(this.m_SubSystemLogViewUserControl);
            this.m_SubSystemTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_SubSystemTabPage.Name = "m_SubSystemTabPage";
            this.m_SubSystemTabPage.Size = new System.Drawing.Size(606, 380);
            this.m_SubSystemTabPage.TabIndex = 3;
            this.m_SubSystemTabPage.Text = "Sub system";
            // 
            // m_SubSystemLogViewUserControl
            // 
            this.m_SubSystemLogViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SubSystemLogViewUserControl.Location = new System.Drawing.Point(0, 0);
            this.m_SubSystemLogViewUserControl.Name = "m_SubSystemLogViewUserControl";
            this.m_SubSystemLogViewUserControl.Size = new System.Drawing.Size(606, 380);
            this.m_SubSystemLogViewUserControl.TabIndex = 0;
            // 
            // m_SenderTabPage
            // 
            this.m_SenderTabPage.Controls.Add(this.m_SenderLogViewUserControl);
            this.m_SenderTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_SenderTabPage.Name = "m_SenderTabPage";
            this.m_SenderTabPage.Size = new System.Drawing.Size(606, 380);
            this.m_SenderTabPage.TabIndex = 2;
            this.m_SenderTabPage.Text = "Sender";
            // 
            // m_SenderLogViewUserControl
            // 
            this.m_SenderLogViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SenderLogViewUserControl.Location = new System.Drawing.Point(0, 0);
            this.m_SenderLogViewUserControl.Name = "m_SenderLogViewUserControl";
            this.m_SenderLogViewUserControl.Size = new System.Drawing.Size(606, 380);
            this.m_SenderLogViewUserControl.TabIndex = 0;
            // 
            // m_FilteredTabPage
            // 
            this.m_FilteredTabPage.Controls.Add(this.m_FilteredLogViewUserControl);
            this.m_FilteredTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_FilteredTabPage.Name = "m_FilteredTabPage";
            this.m_FilteredTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_FilteredTabPage.Size = new System.Drawing.Size(606, 380);
            this.m_FilteredTabPage.TabIndex = 4;
            this.m_FilteredTabPage.Text = "Filtered";
            // 
            // m_FilteredLogViewUserControl
            // 
            this.m_FilteredLogViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FilteredLogViewUserControl.Location = new System.Drawing.Point(3, 3);
            this.m_FilteredLogViewUserControl.Name = "m_FilteredLogViewUserControl";
            this.m_FilteredLogViewUserControl.Size = new System.Drawing.Size(600, 374);
            this.m_FilteredLogViewUserControl.TabIndex = 0;
            // 
            // m_ButtonClear
            // 
            this.m_ButtonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonClear.Location = new System.Drawing.Point(539, 408);
            this.m_ButtonClear.Name = "m_ButtonClear";
            this.m_ButtonClear.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonClear.TabIndex = 1;
            this.m_ButtonClear.Text = "Clear log";
            this.m_ButtonClear.Click += new System.EventHandler(this.m_ButtonClear_Click);
            // 
            // m_textBoxLevel
            // 
            this.m_textBoxLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_textBoxLevel.Location = new System.Drawing.Point(109, 412);
            this.m_textBoxLevel.Name = "m_textBoxLevel";
            this.m_textBoxLevel.Size = new System.Drawing.Size(38, 20);
            this.m_textBoxLevel.TabIndex = 2;
            this.m_textBoxLevel.Leave += new System.EventHandler(this.m_textBoxLevel_Leave);
            this.m_textBoxLevel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxLevel_KeyUp);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 415);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Log importance level:";
            // 
            // LogViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_textBoxLevel);
            this.Controls.Add(this.m_ButtonClear);
            this.Controls.Add(this.m_TabControl);
            this.Name = "LogViewUserControl";
            this.Size = new System.Drawing.Size(614, 432);
            this.m_TabControl.ResumeLayout(false);
            this.m_AllTabPage.ResumeLayout(false);
            this.m_CategoryTabPage.ResumeLayout(false);
            this.m_SubSystemTabPage.ResumeLayout(false);
            this.m_SenderTabPage.ResumeLayout(false);
            this.m_FilteredTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.f.load_resources(this);
        }
    }
}
