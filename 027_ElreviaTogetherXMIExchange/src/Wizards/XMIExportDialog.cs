/*
 * Shows a modal dialog that collects an XMI export target for a project: an output file name, a
 * text encoding and one of three format options. The constructor builds an XMIExportData for the
 * project, registers it with InterchangeUtils and preloads the controls from the static last
 * options. validate keeps the data object in step with the controls while the user types.
 * export_Click checks that the target can be written, then records the choices in the static
 * options so the next dialog opened in the same process starts from them. It sets DialogResult to
 * OK only when every check passes.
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
	/// Summary description for XMIExportDialog.
	/// </summary>
    public class XMIExportDialog : System.Windows.Forms.Form
    {
        private Button export;
        private Button cancel;
        private Label label;
        private System.ComponentModel.Container components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox fileName;
        private Button browse;
        private RadioButton xmi13;
        private RadioButton xmi13TCC;
        private RadioButton xmi13Rose;
        private Label label1;
        private ComboBox encoding;
        private Button help;
        private XMIExportData m_Data;

        /// <summary>
        /// Choices from the last successful export; one instance is shared through the static field
        /// below by every dialog opened in the process.
        /// </summary>
        class XMILastOptions
        {
            /// <summary>
            /// Format constant that the constructor's switch maps back to a radio button.
            /// </summary>
            public int  specific = XMIExportData.XMI_JSDT;
            public bool crossAct = false;
            public bool genJava = false;
            /// <summary>
            /// An empty string means no export has run yet, so the constructor falls back to the
            /// default encoding.
            /// </summary>
            public string encoding = "";
        }

        private static XMILastOptions last = new XMILastOptions();

        public XMIExportDialog(Entity project)
        {
            IdeService.Instance.InitLocale();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The data object must have its project before setFileName() runs, because the default
			// name is derived from it.
			m_Data = new XMIExportData();
			m_Data.setProject(project);
			m_Data.setFileName();
			InterchangeUtils.setExportData(m_Data);

			label.Text = XMIInterchangeMessages.getFormattedString("Export.Title", m_Data.getProjectName());

			int preferredWidth = label.PreferredWidth;
			// Integer division gives the number of extra wrapped rows, e.g. a preferred width of
			// 760 in a 380 wide label gives 2, so the form grows by 2 × 41 = 82.
			int textRows = preferredWidth / label.Width;
			int textHeight = label.Height;

			Height = Height + (textRows * textHeight);
			fileName.Text = m_Data.getFileName();

			encoding.Items.AddRange(XMIExportData.getEncodings());
			if (last.encoding != "")
			    encoding.SelectedItem = last.encoding;
			else
			    encoding.SelectedItem = XMIExportData.getDefaultEncoding();

			// with the fileName as are, we have to disable the export button
			if (! isValid())
			    export.Enabled = false;
			// Any value other than the UML and Rose constants falls through to the
			// TogetherControlCenter option, matching the designer default.
			switch (last.specific)
			{
			    case XMIExportData.XMI_UML :
			        {
			            xmi13.Checked = true;
			            break;
			        }
			    case XMIExportData.XMI_ROSE :
			        {
			            xmi13Rose.Checked = true;
			            break;
			        }
			    case XMIExportData.XMI_JSDT :
			    default :
			        {
			            xmi13TCC.Checked = true;
			            break;
			        }
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed designer components are released, and only on an explicit dispose.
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
            this.export = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.label = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.encoding = new System.Windows.Forms.ComboBox();
            this.xmi13Rose = new System.Windows.Forms.RadioButton();
            this.xmi13TCC = new System.Windows.Forms.RadioButton();
            this.xmi13 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.browse = new System.Windows.Forms.Button();
            this.fileName = new System.Windows.Forms.TextBox();
            this.help = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // export
            // 
            this.export.Location = new System.Drawing.Point(317, 231);
            this.export.Name = "export";
            this.export.Size = new System.Drawing.Size(70, 23);
            this.export.TabIndex = 5;
            this.export.Text = "Export";
            this.export.Click += new System.EventHandler(this.export_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(227, 231);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(70, 23);
            this.cancel.TabIndex = 6;
            this.cancel.Text = "Cancel";
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(8, 8);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(380, 41);
            this.label.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.encoding);
            this.groupBox1.Controls.Add(this.xmi13Rose);
            this.groupBox1.Controls.Add(this.xmi13TCC);
            this.groupBox1.Controls.Add(this.xmi13);
            this.groupBox1.Location = new System.Drawing.Point(8, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(380, 104);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(227, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 22);
            this.label1.TabIndex = 7;
            this.label1.Text = "Encoding";
            // 
            // encoding
            // 
            this.encoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encoding.Location = new System.Drawing.Point(229, 40);
            this.encoding.Name = "encoding";
            this.encoding.Size = new System.Drawing.Size(137, 21);
            this.encoding.Sorted = true;
            this.encoding.TabIndex = 6;
            this.encoding.TextChanged += new System.EventHandler(this.validate);
            // 
            // xmi13Rose
            // 
            this.xmi13Rose.Enabled = false;
            this.xmi13Rose.Location = new System.Drawing.Point(16, 64);
            this.xmi13Rose.Name = "xmi13Rose";
            this.xmi13Rose.Size = new System.Drawing.Size(208, 24);
            this.xmi13Rose.TabIndex = 2;
            this.xmi13Rose.Text = "Rose UML";
            this.xmi13Rose.CheckedChanged += new System.EventHandler(this.xmi13Rose_CheckedChanged);
            // 
            // xmi13TCC
            // 
            this.xmi13TCC.Checked = true;
            this.xmi13TCC.Location = new System.Drawing.Point(16, 40);
            this.xmi13TCC.Name = "xmi13TCC";
            this.xmi13TCC.Size = new System.Drawing.Size(208, 24);
            this.xmi13TCC.TabIndex = 1;
            this.xmi13TCC.TabStop = true;
            this.xmi13TCC.Text = "TogetherControlCenter";
            // 
            // xmi13
            // 
            this.xmi13.Enabled = false;
            this.xmi13.Location = new System.Drawing.Point(16, 16);
            this.xmi13.Name = "xmi13";
            this.xmi13.Size = new System.Drawing.Size(208, 24);
            this.xmi13.TabIndex = 0;
            this.xmi13.Text = "UML 2.0";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.browse);
            this.groupBox2.Controls.Add(this.fileName);
            this.groupBox2.Location = new System.Drawing.Point(8, 168);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(380, 48);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output File";
            // 
            // browse
            // 
            this.browse.Location = new System.Drawing.Point(304, 16);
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
            this.fileName.Size = new System.Drawing.Size(288, 20);
            this.fileName.TabIndex = 8;
            this.fileName.TextChanged += new System.EventHandler(this.validate);
            // 
            // help
            // 
            this.help.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.help.Location = new System.Drawing.Point(137, 231);
            this.help.Name = "help";
            this.help.Size = new System.Drawing.Size(70, 23);
            this.help.TabIndex = 11;
            this.help.Text = "Help";
            this.help.Click += new System.EventHandler(this.help_Click);
            // 
            // XMIExportDialog
            // 
            this.AcceptButton = this.export;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(393, 267);
            this.Controls.Add(this.help);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.export);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XMIExportDialog";
            this.ShowInTaskbar = false;
            this.Text = "Unified Modeling Language 2.0 XMI Export";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Appends ".xml" unless the name already ends in .xml or .xmi in any letter case, e.g.
        /// "model" becomes "model.xml" and "a.XMI" is kept. Writing the text box raises validate,
        /// which copies the trimmed name back into m_Data.
        /// </summary>
        private String fixFileName(String fileName)
        {
            String newFileName = fileName;
            String upperName = fileName.ToUpper();
            if ( !upperName.EndsWith(".XML") && !upperName.EndsWith(".XMI"))
            {
                newFileName += ".xml";
                this.fileName.Text = newFileName;
            }
            return newFileName;
        }

        private void export_Click(object sender, System.EventArgs e)
        {
            // Reset first, so that each early return below leaves the dialog open without a
            // result.
            DialogResult = DialogResult.None;

            try
            {
                String curFile = m_Data.getFileName();
                // The extension is fixed before any path checks, so the existence and overwrite
                // tests see the name that will really be written.
                String newfileName = fixFileName(curFile);

                // see if the file can ultimately be written
                FileInfo fi = new FileInfo(newfileName );
                String dirName = fi.DirectoryName;
                // When no directory can be taken from the name, the file is placed under the
                // process's current directory.
                if (dirName == null)
                {
                    dirName = Directory.GetCurrentDirectory();
                    fi = new FileInfo(dirName + System.IO.Path.DirectorySeparatorChar + newfileName );
                    }
                FileInfo dirInfo = new FileInfo(dirName);
                // The target directory is checked both as a file and as a directory; only when
                // neither exists is the user asked whether to create it.
                if (! File.Exists(dirInfo.FullName) && ! Directory.Exists(dirInfo.FullName))
                {
                    DialogResult result = MessageBox.Show (
                        XMIInterchangeMessages.getFormattedString("Confirmation_Create", new Object[] {dirName}),
                        XMIInterchangeMessages.getString("Confirmation_3"),
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question);

                    if ( result == DialogResult.No)
                        return;

                    if (Directory.CreateDirectory(dirInfo.FullName) == null)
                    {
                        MessageBox.Show (
                            XMIInterchangeMessages.getString("cant_mkdirs"),
                            XMIInterchangeMessages.getString("problem"),
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Stop);
                        return;
                    }
                }

                // An existing file, or a directory of the same name, needs the user's
                // confirmation. A read-only file stops the export even after that confirmation.
                if ( File.Exists(fi.FullName) || Directory.Exists(fi.FullName) )
                {
                    DialogResult result = MessageBox.Show (
                        XMIInterchangeMessages.getFormattedString(
                            "File_{0}_already_exists._Overwrite_it__21",
                            new Object[] {newfileName} ),
                        XMIInterchangeMessages.getString("Confirmation_3"),
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question);

                    if ( result == DialogResult.No)
                        return;

                    if (fi.IsReadOnly)
                    {
                        MessageBox.Show (
                            XMIInterchangeMessages.getFormattedString
                                ("file_is_readonly",
                                 new Object[] {newfileName}),
                            XMIInterchangeMessages.getString("problem"),
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Stop);
                        return;
                    }
                }

                // try to create a dummy new file -- if this fails, then the file name wont ultimately be writable
                FileStream stream = null;
                // A probe file in the target directory tests write access before the real export.
                // The finally block closes and removes it, and any error during removal is
                // ignored.
                String tstfile = dirName + System.IO.Path.DirectorySeparatorChar + "access.tst";
                try
                {
                    stream = new FileStream(tstfile, FileMode.Create);
                }
                catch (FileNotFoundException )
                {
                    MessageBox.Show (
                        XMIInterchangeMessages.getString("cant_create"),
                        XMIInterchangeMessages.getString("problem"),
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Stop);
                    return;
                }
                finally
                {
                    // remove the file
                    if (stream != null)
                    {
                        stream.Close();
                        try
                        {
                            FileInfo tfi = new FileInfo(tstfile);
                            if (File.Exists(tfi.FullName))
                            {
                                File.Delete(tfi.FullName);
                            }
                            else if (Directory.Exists(tfi.FullName))
                            {
                                Directory.Delete(tfi.FullName);
                            }
                        }
                        catch (Exception )
                        {
                        }
                    }
                }

                // This reads m_Data rather than the local name because fixFileName has already
                // pushed the corrected name into it through validate.
                XMIModule.sessionExportFileName = m_Data.getFileName();

                bool fIsStrict = true;
                // Names kept as declared: the Rose button feeds the flag called UML13, and the
                // TogetherControlCenter button feeds the JSDT flag.
                bool fIsUML13 = xmi13Rose.Checked;
                bool fIsJSDT = xmi13TCC.Checked;

                if (fIsUML13)
                    last.specific = XMIExportData.XMI_ROSE;
                else if (fIsJSDT)
                    last.specific = XMIExportData.XMI_JSDT;
                else
                    last.specific = XMIExportData.XMI_UML;
                // Remembered only on this success path, so cancelled or failed exports leave the
                // previous choices in place.
                last.encoding = encoding.Text;

                m_Data.setSpecific(fIsStrict, fIsUML13, fIsJSDT);
                // The stored name is replaced with the full resolved path, which may include the
                // current directory added above.
                m_Data.setFileName(fi.FullName);

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // An unexpected error is shown with its message, and the dialog then closes with
                // no OK result.
                MessageBox.Show (
                    ex.Message,
                    XMIInterchangeMessages.getString("problem"),
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Stop);
            }

            Close();
        }

        /// <summary>
        /// The overwrite prompt is turned off because export_Click asks about an existing file
        /// itself.
        /// </summary>
        private void browse_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = XMIInterchangeMessages.getString("Export.FileFilter");

            fileDlg.FilterIndex = 1 ;
            fileDlg.RestoreDirectory = true ;
            fileDlg.OverwritePrompt = false;

            if(fileDlg.ShowDialog() == DialogResult.OK )
            {
                String newFile = fileDlg.FileName;
                m_Data.setFileName(newFile);
                fileName.Text = newFile;
            }
        }

        /// <summary>
        /// Shared by the file name text box and the encoding combo box. The data object is updated
        /// only while both inputs are valid, so it keeps the last valid pair.
        /// </summary>
        private void validate(object sender, System.EventArgs e)
        {
            if ( isValid() )
            {
                m_Data.setFileName ( fileName.Text.Trim() );
                m_Data.setEncoding( (String)encoding.SelectedItem );
                export.Enabled = true;
            }
            else
                export.Enabled = false;
        }

        /// <summary>
        /// An empty name fails, as does a name ending in the directory separator or naming an
        /// existing directory, or one that FileInfo rejects by throwing. For example "C:\out\"
        /// fails. The encoding text must also be one of the listed items.
        /// </summary>
        private bool isValid()
        {
            String file = fileName.Text.Trim();

            if ( "".Equals(file) )
            {
                return false;
            }
            else
            {
                try
                {
                    FileInfo fi = new FileInfo(file);
                    if (System.IO.Path.DirectorySeparatorChar.ToString().Equals(
                        file.Substring(file.Length - 1)) ||
                        Directory.Exists (fi.FullName) )
                        return false;
                }
                catch (Exception )
                {
                    return false;
                }
            }

            // what encoding is selected?
            String enc = encoding.Text;
            if (enc != null && encoding.Items.Contains(enc))
                return true;
            return false;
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
        /// Help topic 15007 is shown through the IDE help service; nothing happens when that
        /// service cannot be obtained.
        /// </summary>
        private void ShowHelp()
        {
            // Get the Help Services
            IOTAHelpServices helpServices = (IOTAHelpServices) ElreviaIDE.GetService(typeof(IOTAHelpServices));

            // If we have got the Help Services, show the help topic
            if (helpServices != null)
                helpServices.ShowContextHelp(15007);
        }

        private void xmi13Rose_CheckedChanged(object sender, System.EventArgs e)
        {
        }

    }
}
