/*
 * Shows a modal dialog that writes audit results from an AuditViewTable to a file chosen by the
 * user. The constructor fills in a starting path and default selections. On Save, SaveSetToFile
 * builds an XDocument with a header, severity names, a docs path and project attributes, then adds
 * one node per audit item. It saves the result either as plain XML or through an XSL stylesheet
 * for HTML. Browsing writes the chosen path back into the table's SaveDirectory, and failures are
 * kept in lastError so the click handler can report them in the IDE output pane.
 */
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.QAui.Core.ListModel;
using Elrevia.Studio.ToolsAPI;
 using Elrevia.Together.QAui.Gate;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Text;
namespace Elrevia.Together.QAui.AuditView
{
	/// <summary>
	/// Summary description for SaveList.
	/// </summary>
	internal class SaveList : Form
	{
		//scope selection constants
		/// <summary>
		/// ALL_RESULTS indicates that the entire ( unsorted ) audit list shold be written into the file
		/// </summary>
		public const int ALL_RESULTS = 0;
		/// <summary>
		/// SELECTED_ROWS indicates that the selected rows of the audit view should be written into the file
		/// </summary>
		public const int SELECTED_ROWS = 1;
		/// <summary>
		/// ACTIVE_VEIW indicates that the active view ( sorted list ) of the audit view should be written into the file
		/// </summary>
		public const int ACTIVE_VEIW = 2;
		/// <summary>
		/// FORMAT_XML indicates that result should be stored in xml format
		/// </summary>
		public const int FORMAT_XML = 0;
		/// <summary>
		/// FORMAT_HTML indicates that result should be stored in html format
		/// </summary>
		public const int FORMAT_HTML = 1;

		private System.Windows.Forms.Button btn_Save;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btn_Browse;
		private System.Windows.Forms.TextBox txt_FileName;
		/// <summary>
		/// Supplies the three item lists, the run model with project and language, and the
		/// remembered save path kept between dialog instances.
		/// </summary>
		private AuditViewTable m_objTable;
		private System.Windows.Forms.CheckBox chk_Launch;
		private System.Windows.Forms.CheckBox chk_Description;
		private System.Windows.Forms.GroupBox groupBox3;
		/// <summary>
		/// Its selected index is read as one of the scope constants; the third entry is removed
		/// when the table is not grouped.
		/// </summary>
		private System.Windows.Forms.ComboBox scopeBox;
		private System.Windows.Forms.GroupBox groupBox4;
		/// <summary>
		/// Its selected index is read as FORMAT_XML or FORMAT_HTML and decides both the save path
		/// and the file dialog filter.
		/// </summary>
		private System.Windows.Forms.ComboBox formatBox;
		private System.Windows.Forms.Button btn_Help;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		// the last error occured
		private Exception lastError;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="table">contains all elements to be printed</param>
		internal SaveList(AuditViewTable table)
		{
			// The table is dereferenced right below, so the constructor needs a non-null table.
			m_objTable = table;

			// init string table
			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();

			// Controls exist only after InitializeComponent, so it must run first; the file name
			// then comes from the remembered SaveDirectory or from the default report.xml under
			// getRootFolder.
			InitializeComponent();
			//init startup file name
			txt_FileName.Text = (m_objTable.SaveDirectory == null) ?
				this.getRootFolder() + "\\report.xml" : m_objTable.SaveDirectory;
			//init report format
			formatBox.SelectedIndex = SaveList.FORMAT_XML;
			//set the scope selection to first entry
			scopeBox.SelectedIndex = SaveList.ALL_RESULTS;

			// Hide the sorted list when it equal to all list
			if ( ! m_objTable.isGroupped() )
			{
				// Removing index 2 drops only the active-view entry, so indexes 0 and 1 still
				// match ALL_RESULTS and SELECTED_ROWS in the SaveSetToFile switch.
				this.scopeBox.Items.RemoveAt( 2 );
			}
		}
    
    /// <summary>
    /// Appends "\QA" to the project root, so a root of C:\Proj gives C:\Proj\QA and a default file
    /// of C:\Proj\QA\report.xml.
    /// </summary>
    private string getRootFolder()
    {
      FolderGate fg = FolderGate.GetInstance();
      return fg.getProjectRootFolder( m_objTable.RunModel.getSciProject() ) + "\\QA";
    }

		/// <summary>
		/// SaveSetToFile saves all selected element of the audit table in the file specified by
		/// the path
		/// </summary>
		/// <param name="fileName">path to save location</param>
		/// <returns>operation completed successfully</returns>
		public bool SaveSetToFile(string fileName)
		{
			// reset error
			this.lastError = null;

			if (m_objTable == null)
				return false;

			try
			{
				// selection the scope...
				AuditListItems objElementArray = null;
				// The scope combo box uses the DropDownList style, so this index is always one of
				// its listed entries.
				int scope = this.scopeBox.SelectedIndex;

				switch (scope)
				{
					case SaveList.ACTIVE_VEIW :
						objElementArray = m_objTable.CurrentListView;
						break;
					case SaveList.ALL_RESULTS :
						objElementArray = m_objTable.AllListView;
						break;
					case SaveList.SELECTED_ROWS :
						objElementArray = m_objTable.SelectedRows;
						break;
				}
				//if file exists ask before overwrite
				if (System.IO.File.Exists(fileName))
				{
					// Declining returns false with lastError still null, so the click handler logs
					// only the generic error line.
					string message = QAResources.GetString("audit.save.message.save", fileName );
					string title = QAResources.GetString("audit.save.message.confirm" );
					DialogResult result = MessageBox.Show( this,
					                                       message,
					                                       title,
					                                       MessageBoxButtons.YesNo,
					                                       MessageBoxIcon.Question
					                                      );
					if (result != DialogResult.Yes)
						return false;

					// The old file is removed before the document is written under the same name.
					System.IO.File.Delete(fileName);
				}
				else
				{
					// create folder if nessesary
					string folder = System.IO.Path.GetDirectoryName(fileName);
					// CreateDirectory builds every missing level of the folder path, not just the
					// last one.
					if (!System.IO.Directory.Exists(folder))
						System.IO.Directory.CreateDirectory(folder);
				}

				// The document is bound to fileName with a root element named "root" and is
				// cleared before any nodes are added.
				XDocument doc = new XDocument( fileName, "root", "UTF-8" );
				doc.Clear();
				XDocNode rootNode = doc.Root;
				
				// set a header
				XDocNode tableheader = rootNode.AddNode("header");
				// The header title is a localized string that includes the project name.
				string projectName = m_objTable.RunModel.Project.ProjectName;
				tableheader.SetAttribute(
					"title", 
					QAResources.GetString("audit.save.list.title", projectName)
				);
				
				// The header lists the columns abbr, severity, text, resource, file and line in
				// that order, each with its localized label in a name attribute.
				XDocNode node = tableheader.AddNode("abbr");
				node.SetAttribute(
					"name",
					QAResources.GetString("audit.save.list.column.abbr")
				);

				node = tableheader.AddNode("severity");
				node.SetAttribute("name",
					                QAResources.GetString("audit.save.list.column.severity")
					               );

				node = tableheader.AddNode("text");
				node.SetAttribute("name",
					                QAResources.GetString("audit.save.list.column.text")
					               );

				node = tableheader.AddNode("resource");
				node.SetAttribute("name",
					                QAResources.GetString("audit.save.list.column.resource")
					               );

				node = tableheader.AddNode("file");
				node.SetAttribute("name",
					                QAResources.GetString("audit.save.list.column.file")
					               );

				node = tableheader.AddNode("line");
				node.SetAttribute("name",
					                QAResources.GetString("audit.save.list.column.line")
					               );
				// save table header (severity title)
				tableheader = rootNode.AddNode("severity");

				// set the enum values

				node = tableheader.AddNode("id0");
				
				// Elements id0 to id3 carry the localized names Info, Warning, Error and Fatal, in
				// that order.
				node.SetAttribute( "name",
					                 QAResources.GetString( "audit.severity.Info" )
					               );

				node = tableheader.AddNode("id1");
				node.SetAttribute( "name",
					                 QAResources.GetString( "audit.severity.Warning" )
					               );

				node = tableheader.AddNode("id2");
				node.SetAttribute( "name",
					                 QAResources.GetString( "audit.severity.Error" )
					               );

				node = tableheader.AddNode("id3");
				node.SetAttribute( "name",
					                 QAResources.GetString( "audit.severity.Fatal" )
					               );

				// save urls

				tableheader = rootNode.AddNode( "docs" );
				tableheader.SetAttribute( "path",
					                     "file://" + FolderGate.GetInstance().GetQAApplicationHome() );
					

				// save project attributes
				tableheader = rootNode.AddNode("project");
				// The list's MaxPath is written as the project path and is also passed to every
				// item's AddNode call.
				string projectPath = objElementArray.MaxPath;
				tableheader.SetAttribute("path", projectPath);
				string language = m_objTable.RunModel.Language;
				tableheader.SetAttribute("language",  language);
				// save report entries
				for (int i = 0; i < objElementArray.Count; i++)
				{
					AuditListItem objElement = objElementArray[i];
					// Each item adds its own node under the document root, using the project path
					// and language.
					objElement.AddNode(doc.Root, projectPath, language);
				}

				// save all the data node translation
                if ( this.formatBox.SelectedIndex == SaveList.FORMAT_XML )
                {
				  // For XML, the document is saved as built and Save's result becomes the return
				  // value.
				  return doc.Save();
				}
				else if ( this.formatBox.SelectedIndex == SaveList.FORMAT_HTML )
				{
					// For HTML, the description checkbox picks url_report.xsl and otherwise
					// simple_report.xsl, both from the transform folder under the QA home.
					if (this.chk_Description.Checked)
					  return doc.Save( "file://" + FolderGate.GetInstance().GetQAApplicationHome() + @"\transform\url_report.xsl", Encoding.UTF8 );
                    else
                      return doc.Save( "file://" + FolderGate.GetInstance().GetQAApplicationHome() + @"\transform\simple_report.xsl", Encoding.UTF8 ); 
                }
			}
			catch (Exception ex)
			{
				// The exception is kept for btn_Save_Click to print, and the method then returns
				// false.
				this.lastError = ex;
			}
			
			// Reached after an exception, or when the format index matches neither constant.
			return false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			ResourceManager resources = new ResourceManager(typeof(SaveList));
			this.btn_Save = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btn_Browse = new System.Windows.Forms.Button();
			this.txt_FileName = new System.Windows.Forms.TextBox();
			this.chk_Launch = new System.Windows.Forms.CheckBox();
			this.chk_Description = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.scopeBox = new System.Windows.Forms.ComboBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.formatBox = new System.Windows.Forms.ComboBox();
			this.btn_Help = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_Save
			// 
			this.btn_Save.AccessibleDescription = resources.GetString("btn_Save.AccessibleDescription");
			this.btn_Save.AccessibleName = resources.GetString("btn_Save.AccessibleName");
			this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Save.Anchor")));
			this.btn_Save.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Save.BackgroundImage")));
			this.btn_Save.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Save.Dock")));
			this.btn_Save.Enabled = ((bool)(resources.GetObject("btn_Save.Enabled")));
			this.btn_Save.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Save.FlatStyle")));
			this.btn_Save.Font = ((System.Drawing.Font)(resources.GetObject("btn_Save.Font")));
			this.btn_Save.Image = ((System.Drawing.Image)(resources.GetObject("btn_Save.Image")));
			this.btn_Save.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Save.ImageAlign")));
			this.btn_Save.ImageIndex = ((int)(resources.GetObject("btn_Save.ImageIndex")));
			this.btn_Save.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Save.ImeMode")));
			this.btn_Save.Location = ((System.Drawing.Point)(resources.GetObject("btn_Save.Location")));
			this.btn_Save.Name = "btn_Save";
			this.btn_Save.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Save.RightToLeft")));
			this.btn_Save.Size = ((System.Drawing.Size)(resources.GetObject("btn_Save.Size")));
			this.btn_Save.TabIndex = ((int)(resources.GetObject("btn_Save.TabIndex")));
			this.btn_Save.Text = resources.GetString("btn_Save.Text");
			this.btn_Save.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Save.TextAlign")));
			this.btn_Save.Visible = ((bool)(resources.GetObject("btn_Save.Visible")));
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.AccessibleDescription = resources.GetString("btn_Cancel.AccessibleDescription");
			this.btn_Cancel.AccessibleName = resources.GetString("btn_Cancel.AccessibleName");
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Cancel.Anchor")));
			this.btn_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.BackgroundImage")));
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Cancel.Dock")));
			this.btn_Cancel.Enabled = ((bool)(resources.GetObject("btn_Cancel.Enabled")));
			this.btn_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Cancel.FlatStyle")));
			this.btn_Cancel.Font = ((System.Drawing.Font)(resources.GetObject("btn_Cancel.Font")));
			this.btn_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("btn_Cancel.Image")));
			this.btn_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Cancel.ImageAlign")));
			this.btn_Cancel.ImageIndex = ((int)(resources.GetObject("btn_Cancel.ImageIndex")));
			this.btn_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Cancel.ImeMode")));
			this.btn_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("btn_Cancel.Location")));
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Cancel.RightToLeft")));
			this.btn_Cancel.Size = ((System.Drawing.Size)(resources.GetObject("btn_Cancel.Size")));
			this.btn_Cancel.TabIndex = ((int)(resources.GetObject("btn_Cancel.TabIndex")));
			this.btn_Cancel.Text = resources.GetString("btn_Cancel.Text");
			this.btn_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Cancel.TextAlign")));
			this.btn_Cancel.Visible = ((bool)(resources.GetObject("btn_Cancel.Visible")));
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
			this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.Add(this.btn_Browse);
			this.groupBox1.Controls.Add(this.txt_FileName);
			this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
			this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
			this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
			this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
			this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
			this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
			this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = resources.GetString("groupBox1.Text");
			this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
			// 
			// btn_Browse
			// 
			this.btn_Browse.AccessibleDescription = resources.GetString("btn_Browse.AccessibleDescription");
			this.btn_Browse.AccessibleName = resources.GetString("btn_Browse.AccessibleName");
			this.btn_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Browse.Anchor")));
			this.btn_Browse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Browse.BackgroundImage")));
			this.btn_Browse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Browse.Dock")));
			this.btn_Browse.Enabled = ((bool)(resources.GetObject("btn_Browse.Enabled")));
			this.btn_Browse.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Browse.FlatStyle")));
			this.btn_Browse.Font = ((System.Drawing.Font)(resources.GetObject("btn_Browse.Font")));
			this.btn_Browse.Image = ((System.Drawing.Image)(resources.GetObject("btn_Browse.Image")));
			this.btn_Browse.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Browse.ImageAlign")));
			this.btn_Browse.ImageIndex = ((int)(resources.GetObject("btn_Browse.ImageIndex")));
			this.btn_Browse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Browse.ImeMode")));
			this.btn_Browse.Location = ((System.Drawing.Point)(resources.GetObject("btn_Browse.Location")));
			this.btn_Browse.Name = "btn_Browse";
			this.btn_Browse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Browse.RightToLeft")));
			this.btn_Browse.Size = ((System.Drawing.Size)(resources.GetObject("btn_Browse.Size")));
			this.btn_Browse.TabIndex = ((int)(resources.GetObject("btn_Browse.TabIndex")));
			this.btn_Browse.Text = resources.GetString("btn_Browse.Text");
			this.btn_Browse.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Browse.TextAlign")));
			this.btn_Browse.Visible = ((bool)(resources.GetObject("btn_Browse.Visible")));
			this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
			// 
			// txt_FileName
			// 
			this.txt_FileName.AccessibleDescription = resources.GetString("txt_FileName.AccessibleDescription");
			this.txt_FileName.AccessibleName = resources.GetString("txt_FileName.AccessibleName");
			this.txt_FileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txt_FileName.Anchor")));
			this.txt_FileName.AutoSize = ((bool)(resources.GetObject("txt_FileName.AutoSize")));
			this.txt_FileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txt_FileName.BackgroundImage")));
			this.txt_FileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txt_FileName.Dock")));
			this.txt_FileName.Enabled = ((bool)(resources.GetObject("txt_FileName.Enabled")));
			this.txt_FileName.Font = ((System.Drawing.Font)(resources.GetObject("txt_FileName.Font")));
			this.txt_FileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txt_FileName.ImeMode")));
			this.txt_FileName.Location = ((System.Drawing.Point)(resources.GetObject("txt_FileName.Location")));
			this.txt_FileName.MaxLength = ((int)(resources.GetObject("txt_FileName.MaxLength")));
			this.txt_FileName.Multiline = ((bool)(resources.GetObject("txt_FileName.Multiline")));
			this.txt_FileName.Name = "txt_FileName";
			this.txt_FileName.PasswordChar = ((char)(resources.GetObject("txt_FileName.PasswordChar")));
			this.txt_FileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txt_FileName.RightToLeft")));
			this.txt_FileName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txt_FileName.ScrollBars")));
			this.txt_FileName.Size = ((System.Drawing.Size)(resources.GetObject("txt_FileName.Size")));
			this.txt_FileName.TabIndex = ((int)(resources.GetObject("txt_FileName.TabIndex")));
			this.txt_FileName.Text = resources.GetString("txt_FileName.Text");
			this.txt_FileName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txt_FileName.TextAlign")));
			this.txt_FileName.Visible = ((bool)(resources.GetObject("txt_FileName.Visible")));
			this.txt_FileName.WordWrap = ((bool)(resources.GetObject("txt_FileName.WordWrap")));
			// 
			// chk_Launch
			// 
			this.chk_Launch.AccessibleDescription = resources.GetString("chk_Launch.AccessibleDescription");
			this.chk_Launch.AccessibleName = resources.GetString("chk_Launch.AccessibleName");
			this.chk_Launch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chk_Launch.Anchor")));
			this.chk_Launch.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chk_Launch.Appearance")));
			this.chk_Launch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chk_Launch.BackgroundImage")));
			this.chk_Launch.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Launch.CheckAlign")));
			this.chk_Launch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chk_Launch.Dock")));
			this.chk_Launch.Enabled = ((bool)(resources.GetObject("chk_Launch.Enabled")));
			this.chk_Launch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chk_Launch.FlatStyle")));
			this.chk_Launch.Font = ((System.Drawing.Font)(resources.GetObject("chk_Launch.Font")));
			this.chk_Launch.Image = ((System.Drawing.Image)(resources.GetObject("chk_Launch.Image")));
			this.chk_Launch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Launch.ImageAlign")));
			this.chk_Launch.ImageIndex = ((int)(resources.GetObject("chk_Launch.ImageIndex")));
			this.chk_Launch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chk_Launch.ImeMode")));
			this.chk_Launch.Location = ((System.Drawing.Point)(resources.GetObject("chk_Launch.Location")));
			this.chk_Launch.Name = "chk_Launch";
			this.chk_Launch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chk_Launch.RightToLeft")));
			this.chk_Launch.Size = ((System.Drawing.Size)(resources.GetObject("chk_Launch.Size")));
			this.chk_Launch.TabIndex = ((int)(resources.GetObject("chk_Launch.TabIndex")));
			this.chk_Launch.Text = resources.GetString("chk_Launch.Text");
			this.chk_Launch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Launch.TextAlign")));
			this.chk_Launch.Visible = ((bool)(resources.GetObject("chk_Launch.Visible")));
			// 
			// chk_Description
			// 
			this.chk_Description.AccessibleDescription = resources.GetString("chk_Description.AccessibleDescription");
			this.chk_Description.AccessibleName = resources.GetString("chk_Description.AccessibleName");
			this.chk_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chk_Description.Anchor")));
			this.chk_Description.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chk_Description.Appearance")));
			this.chk_Description.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chk_Description.BackgroundImage")));
			this.chk_Description.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Description.CheckAlign")));
			this.chk_Description.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chk_Description.Dock")));
			this.chk_Description.Enabled = ((bool)(resources.GetObject("chk_Description.Enabled")));
			this.chk_Description.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chk_Description.FlatStyle")));
			this.chk_Description.Font = ((System.Drawing.Font)(resources.GetObject("chk_Description.Font")));
			this.chk_Description.Image = ((System.Drawing.Image)(resources.GetObject("chk_Description.Image")));
			this.chk_Description.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Description.ImageAlign")));
			this.chk_Description.ImageIndex = ((int)(resources.GetObject("chk_Description.ImageIndex")));
			this.chk_Description.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chk_Description.ImeMode")));
			this.chk_Description.Location = ((System.Drawing.Point)(resources.GetObject("chk_Description.Location")));
			this.chk_Description.Name = "chk_Description";
			this.chk_Description.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chk_Description.RightToLeft")));
			this.chk_Description.Size = ((System.Drawing.Size)(resources.GetObject("chk_Description.Size")));
			this.chk_Description.TabIndex = ((int)(resources.GetObject("chk_Description.TabIndex")));
			this.chk_Description.Text = resources.GetString("chk_Description.Text");
			this.chk_Description.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chk_Description.TextAlign")));
			this.chk_Description.Visible = ((bool)(resources.GetObject("chk_Description.Visible")));
			// 
			// groupBox3
			// 
			this.groupBox3.AccessibleDescription = resources.GetString("groupBox3.AccessibleDescription");
			this.groupBox3.AccessibleName = resources.GetString("groupBox3.AccessibleName");
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox3.Anchor")));
			this.groupBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox3.BackgroundImage")));
			this.groupBox3.Controls.Add(this.scopeBox);
			this.groupBox3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox3.Dock")));
			this.groupBox3.Enabled = ((bool)(resources.GetObject("groupBox3.Enabled")));
			this.groupBox3.Font = ((System.Drawing.Font)(resources.GetObject("groupBox3.Font")));
			this.groupBox3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox3.ImeMode")));
			this.groupBox3.Location = ((System.Drawing.Point)(resources.GetObject("groupBox3.Location")));
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox3.RightToLeft")));
			this.groupBox3.Size = ((System.Drawing.Size)(resources.GetObject("groupBox3.Size")));
			this.groupBox3.TabIndex = ((int)(resources.GetObject("groupBox3.TabIndex")));
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = resources.GetString("groupBox3.Text");
			this.groupBox3.Visible = ((bool)(resources.GetObject("groupBox3.Visible")));
			// 
			// scopeBox
			// 
			this.scopeBox.AccessibleDescription = resources.GetString("scopeBox.AccessibleDescription");
			this.scopeBox.AccessibleName = resources.GetString("scopeBox.AccessibleName");
			this.scopeBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("scopeBox.Anchor")));
			this.scopeBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scopeBox.BackgroundImage")));
			this.scopeBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("scopeBox.Dock")));
			this.scopeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.scopeBox.Enabled = ((bool)(resources.GetObject("scopeBox.Enabled")));
			this.scopeBox.Font = ((System.Drawing.Font)(resources.GetObject("scopeBox.Font")));
			this.scopeBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("scopeBox.ImeMode")));
			this.scopeBox.IntegralHeight = ((bool)(resources.GetObject("scopeBox.IntegralHeight")));
			this.scopeBox.ItemHeight = ((int)(resources.GetObject("scopeBox.ItemHeight")));
			this.scopeBox.Items.AddRange(new object[] {
														resources.GetString("scopeBox.Items"),
														resources.GetString("scopeBox.Items1"),
														resources.GetString("scopeBox.Items2")});
			this.scopeBox.Location = ((System.Drawing.Point)(resources.GetObject("scopeBox.Location")));
			this.scopeBox.MaxDropDownItems = ((int)(resources.GetObject("scopeBox.MaxDropDownItems")));
			this.scopeBox.MaxLength = ((int)(resources.GetObject("scopeBox.MaxLength")));
			this.scopeBox.Name = "scopeBox";
			this.scopeBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("scopeBox.RightToLeft")));
			this.scopeBox.Size = ((System.Drawing.Size)(resources.GetObject("scopeBox.Size")));
			this.scopeBox.TabIndex = ((int)(resources.GetObject("scopeBox.TabIndex")));
			this.scopeBox.Text = resources.GetString("scopeBox.Text");
			this.scopeBox.Visible = ((bool)(resources.GetObject("scopeBox.Visible")));
			// 
			// groupBox4
			// 
			this.groupBox4.AccessibleDescription = resources.GetString("groupBox4.AccessibleDescription");
			this.groupBox4.AccessibleName = resources.GetString("groupBox4.AccessibleName");
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox4.Anchor")));
			this.groupBox4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox4.BackgroundImage")));
			this.groupBox4.Controls.Add(this.formatBox);
			this.groupBox4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox4.Dock")));
			this.groupBox4.Enabled = ((bool)(resources.GetObject("groupBox4.Enabled")));
			this.groupBox4.Font = ((System.Drawing.Font)(resources.GetObject("groupBox4.Font")));
			this.groupBox4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox4.ImeMode")));
			this.groupBox4.Location = ((System.Drawing.Point)(resources.GetObject("groupBox4.Location")));
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox4.RightToLeft")));
			this.groupBox4.Size = ((System.Drawing.Size)(resources.GetObject("groupBox4.Size")));
			this.groupBox4.TabIndex = ((int)(resources.GetObject("groupBox4.TabIndex")));
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = resources.GetString("groupBox4.Text");
			this.groupBox4.Visible = ((bool)(resources.GetObject("groupBox4.Visible")));
			// 
			// formatBox
			// 
			this.formatBox.AccessibleDescription = resources.GetString("formatBox.AccessibleDescription");
			this.formatBox.AccessibleName = resources.GetString("formatBox.AccessibleName");
			this.formatBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("formatBox.Anchor")));
			this.formatBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("formatBox.BackgroundImage")));
			this.formatBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("formatBox.Dock")));
			this.formatBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.formatBox.Enabled = ((bool)(resources.GetObject("formatBox.Enabled")));
			this.formatBox.Font = ((System.Drawing.Font)(resources.GetObject("formatBox.Font")));
			this.formatBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("formatBox.ImeMode")));
			this.formatBox.IntegralHeight = ((bool)(resources.GetObject("formatBox.IntegralHeight")));
			this.formatBox.ItemHeight = ((int)(resources.GetObject("formatBox.ItemHeight")));
			this.formatBox.Items.AddRange(new object[] {
														   resources.GetString("formatBox.Items"),
														   resources.GetString("formatBox.Items1")});
			this.formatBox.Location = ((System.Drawing.Point)(resources.GetObject("formatBox.Location")));
			this.formatBox.MaxDropDownItems = ((int)(resources.GetObject("formatBox.MaxDropDownItems")));
			this.formatBox.MaxLength = ((int)(resources.GetObject("formatBox.MaxLength")));
			this.formatBox.Name = "formatBox";
			this.formatBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("formatBox.RightToLeft")));
			this.formatBox.Size = ((System.Drawing.Size)(resources.GetObject("formatBox.Size")));
			this.formatBox.TabIndex = ((int)(resources.GetObject("formatBox.TabIndex")));
			this.formatBox.Text = resources.GetString("formatBox.Text");
			this.formatBox.Visible = ((bool)(resources.GetObject("formatBox.Visible")));
			this.formatBox.SelectedIndexChanged += new System.EventHandler(this.formatBox_SelectedIndexChanged);
			// 
			// btn_Help
			// 
			this.btn_Help.AccessibleDescription = resources.GetString("btn_Help.AccessibleDescription");
			this.btn_Help.AccessibleName = resources.GetString("btn_Help.AccessibleName");
			this.btn_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Help.Anchor")));
			this.btn_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Help.BackgroundImage")));
			this.btn_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Help.Dock")));
			this.btn_Help.Enabled = ((bool)(resources.GetObject("btn_Help.Enabled")));
			this.btn_Help.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Help.FlatStyle")));
			this.btn_Help.Font = ((System.Drawing.Font)(resources.GetObject("btn_Help.Font")));
			this.btn_Help.Image = ((System.Drawing.Image)(resources.GetObject("btn_Help.Image")));
			this.btn_Help.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Help.ImageAlign")));
			this.btn_Help.ImageIndex = ((int)(resources.GetObject("btn_Help.ImageIndex")));
			this.btn_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Help.ImeMode")));
			this.btn_Help.Location = ((System.Drawing.Point)(resources.GetObject("btn_Help.Location")));
			this.btn_Help.Name = "btn_Help";
			this.btn_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Help.RightToLeft")));
			this.btn_Help.Size = ((System.Drawing.Size)(resources.GetObject("btn_Help.Size")));
			this.btn_Help.TabIndex = ((int)(resources.GetObject("btn_Help.TabIndex")));
			this.btn_Help.Text = resources.GetString("btn_Help.Text");
			this.btn_Help.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Help.TextAlign")));
			this.btn_Help.Visible = ((bool)(resources.GetObject("btn_Help.Visible")));
			this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
			// 
			// SaveList
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.btn_Help);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.chk_Description);
			this.Controls.Add(this.chk_Launch);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Save);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SaveList";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.groupBox1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);
      
				//load just localized ( non default ) resources
				ldr.ResourceLoader.load_resources( this );
		}

  #endregion


	/// <summary>
	/// Saves to the typed path, closes the dialog on success and optionally opens the result; on
	/// failure it writes details to the "audit" output pane.
	/// </summary>
	private void btn_Save_Click(object sender, EventArgs e)
	{
		try
		{
		    // get the selected filename
				String fileName = txt_FileName.Text;
		    // save the option
		    bool launchWhenSaved = chk_Launch.Enabled && chk_Launch.Checked;
                    // open file and save
                    if (this.SaveSetToFile(fileName))
                    {
                        // launchWhenSaved was read before this point because the form and its
                        // checkbox are disposed here.
                        this.DialogResult = DialogResult.OK;
                        this.Dispose( true );
			if (launchWhenSaved)
			{
			  // Runs only when the launch box was both enabled (HTML format) and checked.
			  Opener.OpenBrowser("file://" + fileName);
			}
                    }
                    else
                    {
                        // Prints the localized error line, then the stored exception's message and
                        // stack trace, then those of its inner exception if there is one.
                        IIdeOutputPane output =  IdeCoreAccess.IdeOutput.Add("audit");
                        String text = QAResources.GetString("audit.save.list.error", txt_FileName.Text);// "can't write to file:"
                        output.OutputText(text, true);
                        if (lastError != null)
                        {
                            output.OutputText(lastError.Message, true);
                            output.OutputText(lastError.StackTrace, true);
                            if (lastError.InnerException != null)
                            {
                                output.OutputText(lastError.InnerException.Message, true);
                                output.OutputText(lastError.InnerException.StackTrace, true);
                            }
                        }
                    }

                }
                catch ( Exception ex )
                {
                    // Unexpected exceptions are traced only when debug tracing is on at error
                    // level, and are otherwise ignored.
                    if ( Tracer.Debug && ( Tracer.MIN_LEVEL >= Tracer.ERROR ) )
                        Tracer.Trace( Tracer.ERROR, ex );
                }
        }

	/// <summary>
	/// Splits the current text into a file name and the nearest existing folder to seed the file
	/// dialog.
	/// </summary>
	private void btn_Browse_Click(object sender, EventArgs e)
	{
	    string dir = txt_FileName.Text;
	    // dir like          :  C:\Temp\      or     C:\Temp\report.xml          or   just path you want to select
	    string fileN = txt_FileName.Text;
	    // fileN like        :     report.xml     or    just graph name
	    // set dir and fname
	    try
	    {
		FileInfo file = new FileInfo( txt_FileName.Text );
		fileN = file.Name;
			
		DirectoryInfo dirinfo = file.Directory;
		// Climbs toward the root until a folder exists; with C:\Temp\a\b\report.xml and only
		// C:\Temp present, dir becomes C:\Temp and fileN becomes report.xml.
		for ( ; !dirinfo.Exists && dirinfo.Parent != null; dirinfo = dirinfo.Parent )
		;
		dir = dirinfo.FullName;
			
	    }
	    catch
	    {
			//nothing to do
	    }

	    // If the path could not be parsed, dir and fileN both keep the raw text.
	    try
	    {
		using( OpenFileDialog openFileDialog1 = new OpenFileDialog() )
		{
		    openFileDialog1.InitialDirectory = dir;
		    
		    openFileDialog1.FileName = fileN;
		    
		    // Lets the user type a file that does not exist yet, since it is the save target.
		    openFileDialog1.CheckFileExists = false;
		    openFileDialog1.RestoreDirectory = true;
		    if ( this.formatBox.SelectedIndex == SaveList.FORMAT_XML )
		    {
		    	openFileDialog1.Filter = QAResources.GetString("audit.list.xml.extension");// "xml|*.xml|XML Files (*.xml)|*.xml";
		    }
		    else if ( this.formatBox.SelectedIndex == SaveList.FORMAT_HTML )
		    {                        
		    	openFileDialog1.Filter = QAResources.GetString("audit.list.html.extension");
		    }
		    // Selects the first filter pair of whichever filter string was loaded.
		    openFileDialog1.FilterIndex = 1 ;

		    if( openFileDialog1.ShowDialog(this) == DialogResult.OK )
		    {
					txt_FileName.Text = openFileDialog1.FileName;
					// Stores the full file path, not just the folder, so the next dialog opens
					// with the same text.
					this.m_objTable.SaveDirectory = openFileDialog1.FileName;
		    }
		}
	    }
		
	    catch ( Exception ex )
	    {
				if ( Tracer.Debug && ( Tracer.MIN_LEVEL >= Tracer.ERROR ) )
						Tracer.Trace( Tracer.ERROR, ex );
	    }
		
	}

	/// <summary>
	/// Swaps the extension to match the new format and enables the launch and description boxes
	/// only for HTML.
	/// </summary>
	private void formatBox_SelectedIndexChanged(object sender, EventArgs e)
	{
			
			string file = txt_FileName.Text;
			
			if ( this.formatBox.SelectedIndex == SaveList.FORMAT_XML )
			{
					// Only the test is lower-cased; "Report.HTML" loses its last five characters
					// and becomes "Report.xml". Other extensions are left unchanged.
					if ( file.ToLower().EndsWith( ".html" ) )
					{
							file = file.Substring( 0, file.Length - 5) + ".xml";
					}
					this.chk_Launch.Enabled = false;
					this.chk_Description.Enabled = false;
			}
			else if ( this.formatBox.SelectedIndex == SaveList.FORMAT_HTML )
			{
					if ( file.ToLower().EndsWith( ".xml" ) )
					{
							file = file.Substring( 0, file.Length - 4) + ".html";
					}					
					this.chk_Launch.Enabled = true;
					this.chk_Description.Enabled = true;
			}
			
			this.txt_FileName.Text = file;		
	}

		private void ShowHelp()
		{
			// Shows context help 15023 only when the IDE returns a help service.
			IOTAHelpServices osh =  (IOTAHelpServices)ElreviaIDE.GetService(typeof( IOTAHelpServices ) );
			if(osh != null){
				osh.ShowContextHelp(15023);
			}
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{  
			ShowHelp();
			// Marking the event handled stops the default Form help handling from running after
			// ShowHelp.
			hevent.Handled = true;
		}

		private void btn_Help_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}
	}
}
