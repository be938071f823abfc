/*
 * Shows a modal dialog that selects an existing XMI file to import into a project. The constructor
 * resets the replacement type, builds an XMIImportData and registers it with InterchangeUtils, and
 * reuses the session's last import file name when one is set. validate copies the trimmed name
 * into the data object and enables Import only while the name points to an existing file. The
 * Import button carries DialogResult.OK, so pressing it closes the dialog with OK without further
 * checks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.Wizards
{
	/// <summary>
	/// Summary description for XMIImportDialog.
	/// </summary>
    public class XMIImportDialog : System.Windows.Forms.Form
    {
        private Label label;
        private Button cancel;
        private Button imprt;
        private System.ComponentModel.Container components;
        private GroupBox groupBox2;
        private Button browse;
        private TextBox fileName;
        private XMIImportData m_Data;
        private Button help;

        public XMIImportDialog(Entity project)
        {
            IdeService.Instance.InitLocale();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Set before the data object is built, so each time the dialog opens the replacement
            // type starts at 0.
            XMI11Import.setReplacementType ( 0 );

			m_Data = new XMIImportData();
			m_Data.setProject(project);
			if( XMIModule.sessionImportFileName != null )
    			m_Data.setFileName(XMIModule.sessionImportFileName);
			InterchangeUtils.setImportData(m_Data);

			label.Text = XMIInterchangeMessages.getFormattedString("Import.Title", m_Data.getProjectName());

			int preferredWidth = label.PreferredWidth;
			// Integer division: the label grows one label height for each full label width of
			// preferred text width.
			int textRows = preferredWidth / label.Width;
			int textHeight = label.Height;

			Height = Height + (textRows * textHeight);
			fileName.Text = m_Data.getFileName();

			// with the fileName as are, we have to disable the import button
			if (! isValid())
			    imprt.Enabled = false;

			// Focus is moved on activation rather than here, because a control can take focus only
			// once the form is shown.
			Activated += new EventHandler ( dlg_Activated );
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label = new System.Windows.Forms.Label();
            this.cancel = new System.Windows.Forms.Button();
            this.imprt = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.browse = new System.Windows.Forms.Button();
            this.fileName = new System.Windows.Forms.TextBox();
            this.help = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(8, 8);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(304, 40);
            this.label.TabIndex = 1;
            // 
            // cancel
            // 
            this.cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(202, 208);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(70, 23);
            this.cancel.TabIndex = 6;
            this.cancel.Text = "Cancel";
            // 
            // imprt
            // 
            this.imprt.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.imprt.Location = new System.Drawing.Point(292, 208);
            this.imprt.Name = "imprt";
            this.imprt.Size = new System.Drawing.Size(70, 23);
            this.imprt.TabIndex = 5;
            this.imprt.Text = "Import";
            this.imprt.Click += new System.EventHandler(this.imprt_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.browse);
            this.groupBox2.Controls.Add(this.fileName);
            this.groupBox2.Location = new System.Drawing.Point(8, 56);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(354, 48);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Input File";
            // 
            // browse
            // 
            this.browse.Location = new System.Drawing.Point(274, 16);
            this.browse.Name = "browse";
            this.browse.Size = new System.Drawing.Size(70, 23);
            this.browse.TabIndex = 9;
            this.browse.Text = "Browse...";
            this.browse.Click += new System.EventHandler(this.browse_Click);
            // 
            // fileName
            // 
            this.fileName.Location = new System.Drawing.Point(8, 16);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(262, 20);
            this.fileName.TabIndex = 8;
            this.fileName.TextChanged += new System.EventHandler(this.validate);
            // 
            // help
            // 
            this.help.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.help.Location = new System.Drawing.Point(112, 208);
            this.help.Name = "help";
            this.help.Size = new System.Drawing.Size(70, 23);
            this.help.TabIndex = 8;
            this.help.Text = "Help";
            this.help.Click += new System.EventHandler(this.help_Click);
            // 
            // XMIImportDialog
            // 
            this.AcceptButton = this.imprt;
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Caret;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(370, 243);
            this.Controls.Add(this.help);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.imprt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XMIImportDialog";
            this.ShowInTaskbar = false;
            this.Text = "XMI Import";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        void dlg_Activated(Object sender, EventArgs e)
        {
            if (fileName.CanFocus)
                fileName.Focus();
        }

        private void imprt_Click(object sender, System.EventArgs e)
        {
        }

        private void browse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.CheckFileExists = true;
            fileDlg.RestoreDirectory = true;
            fileDlg.Filter = XMIInterchangeMessages.getString("Import.FileFilter");

            // With NO_UML2 set, the part after the last ';' is removed from the second filter
            // entry (the first pattern list), so "*.a;*.b" becomes "*.a". The filter is then
            // rebuilt from the first eight entries. If there is no ';' or there are fewer than
            // eight entries, an exception is caught and the original filter stays.
            if (XMIModule.NO_UML2)
            {
                try
                {
                    String[] filters = fileDlg.Filter.Split ( new char[] { '|' });
                    int iii = filters[1].LastIndexOf (";");
                    filters[1] = filters[1].Substring(0,iii);
                    fileDlg.Filter = filters[0] + "|" + filters[1] +
                                     "|" + filters[2] + "|" + filters[3]
                                     + "|" + filters[4]+ "|" + filters[5] + "|" + filters[6] + "|" + filters[7] ;
                }
                catch { }
            }

            fileDlg.FilterIndex = 1;

            if(fileDlg.ShowDialog() == DialogResult.OK)
            {
                String newFile = fileDlg.FileName;
                m_Data.setFileName(newFile);
                fileName.Text = newFile;
            }
        }

        /// <summary>
        /// Unlike the export dialog, only the file name is pushed to the data object, since import
        /// has no encoding choice.
        /// </summary>
        private void validate(object sender, System.EventArgs e)
        {
            if ( isValid() )
            {
                m_Data.setFileName ( fileName.Text.Trim() );
                imprt.Enabled = true;
            }
            else
                imprt.Enabled = false;
        }

        private void help_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // Show help on context
            ShowHelp ();

            // Indicate that the help event was handled
            hevent.Handled = true;
        }

        /// <summary>
        /// Help topic 15006 is shown through the IDE help service; nothing happens when that
        /// service cannot be obtained.
        /// </summary>
        private void ShowHelp()
        {
            // Get the Help Services
            IOTAHelpServices helpServices = (IOTAHelpServices) ElreviaIDE.GetService(typeof(IOTAHelpServices));

            // If we have got the Help Services, show the help topic
            if (helpServices != null)
                helpServices.ShowContextHelp(15006);
        }

        /// <summary>
        /// An empty name fails, as does a name that FileInfo rejects. An existing directory passes
        /// the first test but fails the final File.Exists check, so only an existing file is
        /// accepted.
        /// </summary>
        private bool isValid()
        {
            String file = fileName.Text.Trim();

            if ( file == null || "".Equals(file) )
            {
                return false;
            }
            else
            {
                FileInfo fi;
                try
                {
                    fi = new FileInfo(file);
                }
                catch (Exception)
                {
                    return false;
                }
                if (File.Exists (fi.FullName) || Directory.Exists (fi.FullName) )
                    ; // ok so far
                else
                    return false;
            }

            FileInfo fileInfo = new FileInfo ( file );
            if ( File.Exists (fileInfo.FullName) )
                return true;
            return false;
        }

    }
}
