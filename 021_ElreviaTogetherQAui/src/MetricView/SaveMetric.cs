/*
 * Lets the user export the metric results held by a MetricViewTable to a file. The constructor
 * fills in the path, either from the table's remembered SaveDirectory or a default under the
 * project's QA folder, and selects XML format and active-view scope. Save calls SaveSetToFile,
 * which picks rows by scope, handles overwrite or a missing directory, builds an XDocument of
 * project info, metric columns and one subject per row, then writes it raw or through an XSL
 * stylesheet. Failures are kept in lastError and printed to an IDE output pane by the click
 * handler. Changing the format swaps the file extension and toggles the launch and description
 * checkboxes; Browse writes the chosen path back to the table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.QAui;

using Elrevia.Together.QAui.Core.TreeModel;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Gate;

using Elrevia.Studio.ToolsAPI;
using Elrevia.SCI;

using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.apt;

namespace Elrevia.Together.QAui.MetricView
{
	/// <summary>
	/// Dialog that saves metric results to an XML or HTML file.
	/// </summary>
	internal class SaveMetric : System.Windows.Forms.Form
	{
		/// <summary>
		/// Scope values are item indexes into scopeBox and are compared directly against its
		/// SelectedIndex.
		/// </summary>
		public const int SELECTED_ROWS = 0;
		public const int ACTIVE_VEIW = 1;

		/// <summary>
		/// Format values are item indexes into formatBox; the save, browse and format-change
		/// handlers all branch on them.
		/// </summary>
		public const int FORMAT_XML = 0;
		public const int FORMAT_HTML = 1;

		#region Declration Part
        private System.Windows.Forms.Button btn_Save;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_Browse;
        private System.Windows.Forms.TextBox txt_FileName;
        /// <summary>
        /// Table passed to the constructor; it supplies the rows, both run models, and the
        /// SaveDirectory path that Browse updates and the constructor reads back.
        /// </summary>
        private MetricViewTable m_objTable;
        private System.Windows.Forms.CheckBox chk_Launch;
        private System.Windows.Forms.CheckBox chk_Description;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox scopeBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox formatBox;
        private System.Windows.Forms.Button btn_Help;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Cleared at the start of each SaveSetToFile call and set in its catch, so btn_Save_Click
        /// only prints details for the attempt that just failed.
        /// </summary>
        private Exception lastError = null;
		#endregion

		#region Constructor
		internal SaveMetric(MetricViewTable table)
		{
			m_objTable = table;

			IdeService.Instance.InitLocale();

			InitializeComponent();
			// SaveDirectory holds a full file path, since Browse stores the dialog's FileName in
			// it. With no stored path, a project root of C:\proj gives C:\proj\QA\measure.xml.
			txt_FileName.Text = (m_objTable.SaveDirectory == null) ? this.getRootFolder() + "\\measure.xml" : m_objTable.SaveDirectory;

			// If this changes the selected index, it raises formatBox_SelectedIndexChanged, which
			// disables the launch and description checkboxes for XML.
			formatBox.SelectedIndex = FORMAT_XML;
			scopeBox.SelectedIndex = ACTIVE_VEIW;
		}
		#endregion
		/// <summary>
		/// Uses MetricRunModel's project and adds no suffix, unlike getRootFolder, which uses
		/// RunModel and appends \QA.
		/// </summary>
		private string getProjectRootFolder()
		{
			return FolderGate.GetInstance().getProjectRootFolder(m_objTable.MetricRunModel.getSciProject());
		}
		private string getRootFolder()
		{
			return FolderGate.GetInstance().getProjectRootFolder(m_objTable.RunModel.getSciProject()) + "\\QA";
		}
		#region Private Functions
        /// <summary>
        /// Returns true only when the document's Save reports success. It returns false for a null
        /// table, a declined overwrite, or a format index other than the two constants, and also
        /// after any exception, which is stored in lastError.
        /// </summary>
        public bool SaveSetToFile(string fileName)
        {
            this.lastError = null;
            try
            {
                if (this.m_objTable == null)
                {
                    return false;
                }
                ArrayList rows = null;
                // A scope index matching neither constant leaves rows null, and the row loop below
                // then throws into the catch.
                int scope = this.scopeBox.SelectedIndex;
                if (scope == SaveMetric.ACTIVE_VEIW)
                {
                    rows = this.m_objTable.CurrentListView;
                }
                else if (scope == SaveMetric.SELECTED_ROWS)
                {
                    rows = this.m_objTable.SelectedRows;
                }
                // Declining the overwrite returns false with lastError still null. Accepting
                // deletes the old file before the new document is built.
                if (File.Exists(fileName))
                {
                    string message = QAResources.GetString("audit.save.message.save", fileName);
                    string caption = QAResources.GetString("audit.save.message.confirm");
                    DialogResult answer = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult.No == answer)
                    {
                        return false;
                    }
                    File.Delete(fileName);
                }
                else
                {
                    //创建目录
                    string fileDirectory = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(fileDirectory))
                    {
                        Directory.CreateDirectory(fileDirectory);
                    }
                }
                // The target path is given here, which is why the XML branch can call Save with no
                // path.
                XDocument document = new XDocument(fileName, "root", "UTF-8");
                document.Clear();
                MetricRunModel runModel = this.m_objTable.MetricRunModel;
                string projectName = runModel.Project.ProjectName;
                XDocNode node = document.Root.AddNode("docs");
                node.SetAttribute("path", "file://" + FolderGate.GetInstance().GetQAApplicationHome());
                node = document.Root.AddNode("project");
                // The trailing separator makes the Substring at the url step yield a path with no
                // leading backslash: C:\proj\ and C:\proj\src\A.java give src\A.java.
                string folderPath = this.getProjectRootFolder() + "\\";
                node.SetAttribute("path", folderPath);
                string language = this.m_objTable.RunModel.Language;
                node.SetAttribute("language", language);
                node = document.Root.AddNode("header");
                node.SetAttribute("title", QAResources.GetString("metric.save.list.title", projectName));
                node.SetAttribute("name", QAResources.GetString("metric.save.list.name"));
                MetricTreeModel treeModel = runModel.List.Model;
                // One column per metric in the tree model. The null-result branch below looks up
                // metrics by the same index, so it assumes each item's result order matches this
                // column order.
                for (int x = 0; x < treeModel.MetricCount; x++)
                {
                    IMetric metric = treeModel.getMetric(x);
                    string metricId = metric.getDescriptor().Id;
                    XDocNode columnNode = node.AddNode("column");
                    columnNode.SetAttribute("metric-id", metricId);
                    columnNode.SetAttribute("name", metric.getDescriptor().Name);
                    string locale = Opener.getLocale(metric.getDescriptor(), language, "html");
                    columnNode.SetAttribute("locale", locale);
                }
                for (int x = 0; x < rows.Count; x++)
                {
                    // Entries are expected to be MetricTreeItem; any other type leaves item null
                    // and the next line throws into the catch.
                    MetricTreeItem item = rows[x] as MetricTreeItem;
                    XDocNode subjectNode = document.Root.AddNode("subject");
                    subjectNode.SetAttribute("name", item.Subject.Name);
                    subjectNode.SetAttribute("fullName", item.SubjectFQN);
                    AptObject aptObject = item.Subject;
                    // A url attribute is written only when the subject has sources and its
                    // underlying object is a SciObject with a containing file. Paths outside the
                    // project stay absolute.
                    if (aptObject.hasSources())
                    {
                        SciObject sciObject = aptObject.getUnderlyingObject() as SciObject;
                        if (sciObject != null && sciObject.ContainingFile != null)
                        {
                            string sourceFile = sciObject.ContainingFile.QualifiedName;
                            //如果文件路径在工程路径中
                            if (sourceFile.StartsWith(folderPath))
                            {
                                subjectNode.SetAttribute("url", sourceFile.Substring(folderPath.Length));
                            }
                            else
                            {
                                subjectNode.SetAttribute("url", sourceFile);
                            }
                        }
                    }

                    // Every item metric gets a node, so each subject carries one entry per metric
                    // whether or not a result exists.
                    for (int j = 0; j < item.MetricCount; j++)
                    {
                        IMetricResult res = item.getMetricResult(j);
                        if (res != null)
                        {
                            int value = res.getValue();
                            string metricId = res.Metric.getDescriptor().Id;
                            XDocNode metricNode = subjectNode.AddNode("metric");
                            metricNode.SetAttribute("metric-id", metricId);
                            metricNode.SetAttribute("value", "" + value);

                            // Limits come from the item at the same index as the result, and are
                            // only written when a result exists.
                            metricNode.SetAttribute("lowerLimit", "" + item.getLowerLimit(j));
                            metricNode.SetAttribute("upperLimit", "" + item.getUpperLimit(j));
                        }
                        else
                        {
                            // A missing result still records the metric id, with an empty value
                            // and no limits.
                            string metricId = treeModel.getMetric(j).getDescriptor().Id;
                            XDocNode metricNode = subjectNode.AddNode("metric");
                            metricNode.SetAttribute("metric-id", metricId);
                            metricNode.SetAttribute("value", "");
                        }
                    }
                }
                // Any other format index skips both branches and reaches the final return false
                // without writing anything.
                if (this.formatBox.SelectedIndex == FORMAT_XML)
                {
                    return document.Save();
                }
                else if (this.formatBox.SelectedIndex == FORMAT_HTML)
                {
                    // The description checkbox picks one of two stylesheets from the transform
                    // folder under the QA application home.
                    if (this.chk_Description.Checked)
                    {
                        return document.Save("file://" + FolderGate.GetInstance().GetQAApplicationHome() + "\\transform\\metric_url_report.xsl", Encoding.UTF8);
                    }
                    else
                    {
                        return document.Save("file://" + FolderGate.GetInstance().GetQAApplicationHome() + "\\transform\\metric_simple_report.xsl", Encoding.UTF8);
                    }
                }
            }
            catch (Exception exception)
            {
                // Tracing depends on the debug settings, but lastError is set on every caught
                // exception.
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, exception);
                }
                this.lastError = exception;
            }
            return false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Every control property is read from the form's resources. The click and format-change
        /// handlers are wired here, and btn_Cancel is both the CancelButton and returns
        /// DialogResult.Cancel, so Esc closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resourceManager1 = new System.Resources.ResourceManager(typeof(Elrevia.Together.QAui.MetricView.SaveMetric));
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
            this.btn_Save.AccessibleDescription = resourceManager1.GetString("btn_Save.AccessibleDescription");
            this.btn_Save.AccessibleName = resourceManager1.GetString("btn_Save.AccessibleName");
            this.btn_Save.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("btn_Save.Anchor")));
            this.btn_Save.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Save.BackgroundImage")));
            this.btn_Save.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("btn_Save.Dock")));
            this.btn_Save.Enabled = ((bool)(resourceManager1.GetObject("btn_Save.Enabled")));
            this.btn_Save.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("btn_Save.FlatStyle")));
            this.btn_Save.Font = ((System.Drawing.Font)(resourceManager1.GetObject("btn_Save.Font")));
            this.btn_Save.Image = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Save.Image")));
            this.btn_Save.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Save.ImageAlign")));
            this.btn_Save.ImageIndex = ((int)(resourceManager1.GetObject("btn_Save.ImageIndex")));
            this.btn_Save.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("btn_Save.ImeMode")));
            this.btn_Save.Location = ((System.Drawing.Point)(resourceManager1.GetObject("btn_Save.Location")));
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("btn_Save.RightToLeft")));
            this.btn_Save.Size = ((System.Drawing.Size)(resourceManager1.GetObject("btn_Save.Size")));
            this.btn_Save.TabIndex = ((int)(resourceManager1.GetObject("btn_Save.TabIndex")));
            this.btn_Save.Text = resourceManager1.GetString("btn_Save.Text");
            this.btn_Save.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Save.TextAlign")));
            this.btn_Save.Visible = ((bool)(resourceManager1.GetObject("btn_Save.Visible")));
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.AccessibleDescription = resourceManager1.GetString("btn_Cancel.AccessibleDescription");
            this.btn_Cancel.AccessibleName = resourceManager1.GetString("btn_Cancel.AccessibleName");
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("btn_Cancel.Anchor")));
            this.btn_Cancel.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Cancel.BackgroundImage")));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("btn_Cancel.Dock")));
            this.btn_Cancel.Enabled = ((bool)(resourceManager1.GetObject("btn_Cancel.Enabled")));
            this.btn_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("btn_Cancel.FlatStyle")));
            this.btn_Cancel.Font = ((System.Drawing.Font)(resourceManager1.GetObject("btn_Cancel.Font")));
            this.btn_Cancel.Image = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Cancel.ImageAlign")));
            this.btn_Cancel.ImageIndex = ((int)(resourceManager1.GetObject("btn_Cancel.ImageIndex")));
            this.btn_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("btn_Cancel.ImeMode")));
            this.btn_Cancel.Location = ((System.Drawing.Point)(resourceManager1.GetObject("btn_Cancel.Location")));
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("btn_Cancel.RightToLeft")));
            this.btn_Cancel.Size = ((System.Drawing.Size)(resourceManager1.GetObject("btn_Cancel.Size")));
            this.btn_Cancel.TabIndex = ((int)(resourceManager1.GetObject("btn_Cancel.TabIndex")));
            this.btn_Cancel.Text = resourceManager1.GetString("btn_Cancel.Text");
            this.btn_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Cancel.TextAlign")));
            this.btn_Cancel.Visible = ((bool)(resourceManager1.GetObject("btn_Cancel.Visible")));
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = resourceManager1.GetString("groupBox1.AccessibleDescription");
            this.groupBox1.AccessibleName = resourceManager1.GetString("groupBox1.AccessibleName");
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.Add(this.btn_Browse);
            this.groupBox1.Controls.Add(this.txt_FileName);
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(resourceManager1.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(resourceManager1.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(resourceManager1.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(resourceManager1.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(resourceManager1.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = resourceManager1.GetString("groupBox1.Text");
            this.groupBox1.Visible = ((bool)(resourceManager1.GetObject("groupBox1.Visible")));
            // 
            // btn_Browse
            // 
            this.btn_Browse.AccessibleDescription = resourceManager1.GetString("btn_Browse.AccessibleDescription");
            this.btn_Browse.AccessibleName = resourceManager1.GetString("btn_Browse.AccessibleName");
            this.btn_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("btn_Browse.Anchor")));
            this.btn_Browse.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Browse.BackgroundImage")));
            this.btn_Browse.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("btn_Browse.Dock")));
            this.btn_Browse.Enabled = ((bool)(resourceManager1.GetObject("btn_Browse.Enabled")));
            this.btn_Browse.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("btn_Browse.FlatStyle")));
            this.btn_Browse.Font = ((System.Drawing.Font)(resourceManager1.GetObject("btn_Browse.Font")));
            this.btn_Browse.Image = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Browse.Image")));
            this.btn_Browse.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Browse.ImageAlign")));
            this.btn_Browse.ImageIndex = ((int)(resourceManager1.GetObject("btn_Browse.ImageIndex")));
            this.btn_Browse.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("btn_Browse.ImeMode")));
            this.btn_Browse.Location = ((System.Drawing.Point)(resourceManager1.GetObject("btn_Browse.Location")));
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("btn_Browse.RightToLeft")));
            this.btn_Browse.Size = ((System.Drawing.Size)(resourceManager1.GetObject("btn_Browse.Size")));
            this.btn_Browse.TabIndex = ((int)(resourceManager1.GetObject("btn_Browse.TabIndex")));
            this.btn_Browse.Text = resourceManager1.GetString("btn_Browse.Text");
            this.btn_Browse.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Browse.TextAlign")));
            this.btn_Browse.Visible = ((bool)(resourceManager1.GetObject("btn_Browse.Visible")));
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // txt_FileName
            // 
            this.txt_FileName.AccessibleDescription = resourceManager1.GetString("txt_FileName.AccessibleDescription");
            this.txt_FileName.AccessibleName = resourceManager1.GetString("txt_FileName.AccessibleName");
            this.txt_FileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("txt_FileName.Anchor")));
            this.txt_FileName.AutoSize = ((bool)(resourceManager1.GetObject("txt_FileName.AutoSize")));
            this.txt_FileName.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("txt_FileName.BackgroundImage")));
            this.txt_FileName.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("txt_FileName.Dock")));
            this.txt_FileName.Enabled = ((bool)(resourceManager1.GetObject("txt_FileName.Enabled")));
            this.txt_FileName.Font = ((System.Drawing.Font)(resourceManager1.GetObject("txt_FileName.Font")));
            this.txt_FileName.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("txt_FileName.ImeMode")));
            this.txt_FileName.Location = ((System.Drawing.Point)(resourceManager1.GetObject("txt_FileName.Location")));
            this.txt_FileName.MaxLength = ((int)(resourceManager1.GetObject("txt_FileName.MaxLength")));
            this.txt_FileName.Multiline = ((bool)(resourceManager1.GetObject("txt_FileName.Multiline")));
            this.txt_FileName.Name = "txt_FileName";
            this.txt_FileName.PasswordChar = ((char)(resourceManager1.GetObject("txt_FileName.PasswordChar")));
            this.txt_FileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("txt_FileName.RightToLeft")));
            this.txt_FileName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resourceManager1.GetObject("txt_FileName.ScrollBars")));
            this.txt_FileName.Size = ((System.Drawing.Size)(resourceManager1.GetObject("txt_FileName.Size")));
            this.txt_FileName.TabIndex = ((int)(resourceManager1.GetObject("txt_FileName.TabIndex")));
            this.txt_FileName.Text = resourceManager1.GetString("txt_FileName.Text");
            this.txt_FileName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resourceManager1.GetObject("txt_FileName.TextAlign")));
            this.txt_FileName.Visible = ((bool)(resourceManager1.GetObject("txt_FileName.Visible")));
            this.txt_FileName.WordWrap = ((bool)(resourceManager1.GetObject("txt_FileName.WordWrap")));
            // 
            // chk_Launch
            // 
            this.chk_Launch.AccessibleDescription = resourceManager1.GetString("chk_Launch.AccessibleDescription");
            this.chk_Launch.AccessibleName = resourceManager1.GetString("chk_Launch.AccessibleName");
            this.chk_Launch.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("chk_Launch.Anchor")));
            this.chk_Launch.Appearance = ((System.Windows.Forms.Appearance)(resourceManager1.GetObject("chk_Launch.Appearance")));
            this.chk_Launch.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("chk_Launch.BackgroundImage")));
            this.chk_Launch.CheckAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Launch.CheckAlign")));
            this.chk_Launch.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("chk_Launch.Dock")));
            this.chk_Launch.Enabled = ((bool)(resourceManager1.GetObject("chk_Launch.Enabled")));
            this.chk_Launch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("chk_Launch.FlatStyle")));
            this.chk_Launch.Font = ((System.Drawing.Font)(resourceManager1.GetObject("chk_Launch.Font")));
            this.chk_Launch.Image = ((System.Drawing.Image)(resourceManager1.GetObject("chk_Launch.Image")));
            this.chk_Launch.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Launch.ImageAlign")));
            this.chk_Launch.ImageIndex = ((int)(resourceManager1.GetObject("chk_Launch.ImageIndex")));
            this.chk_Launch.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("chk_Launch.ImeMode")));
            this.chk_Launch.Location = ((System.Drawing.Point)(resourceManager1.GetObject("chk_Launch.Location")));
            this.chk_Launch.Name = "chk_Launch";
            this.chk_Launch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("chk_Launch.RightToLeft")));
            this.chk_Launch.Size = ((System.Drawing.Size)(resourceManager1.GetObject("chk_Launch.Size")));
            this.chk_Launch.TabIndex = ((int)(resourceManager1.GetObject("chk_Launch.TabIndex")));
            this.chk_Launch.Text = resourceManager1.GetString("chk_Launch.Text");
            this.chk_Launch.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Launch.TextAlign")));
            this.chk_Launch.Visible = ((bool)(resourceManager1.GetObject("chk_Launch.Visible")));
            // 
            // chk_Description
            // 
            this.chk_Description.AccessibleDescription = resourceManager1.GetString("chk_Description.AccessibleDescription");
            this.chk_Description.AccessibleName = resourceManager1.GetString("chk_Description.AccessibleName");
            this.chk_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("chk_Description.Anchor")));
            this.chk_Description.Appearance = ((System.Windows.Forms.Appearance)(resourceManager1.GetObject("chk_Description.Appearance")));
            this.chk_Description.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("chk_Description.BackgroundImage")));
            this.chk_Description.CheckAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Description.CheckAlign")));
            this.chk_Description.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("chk_Description.Dock")));
            this.chk_Description.Enabled = ((bool)(resourceManager1.GetObject("chk_Description.Enabled")));
            this.chk_Description.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("chk_Description.FlatStyle")));
            this.chk_Description.Font = ((System.Drawing.Font)(resourceManager1.GetObject("chk_Description.Font")));
            this.chk_Description.Image = ((System.Drawing.Image)(resourceManager1.GetObject("chk_Description.Image")));
            this.chk_Description.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Description.ImageAlign")));
            this.chk_Description.ImageIndex = ((int)(resourceManager1.GetObject("chk_Description.ImageIndex")));
            this.chk_Description.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("chk_Description.ImeMode")));
            this.chk_Description.Location = ((System.Drawing.Point)(resourceManager1.GetObject("chk_Description.Location")));
            this.chk_Description.Name = "chk_Description";
            this.chk_Description.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("chk_Description.RightToLeft")));
            this.chk_Description.Size = ((System.Drawing.Size)(resourceManager1.GetObject("chk_Description.Size")));
            this.chk_Description.TabIndex = ((int)(resourceManager1.GetObject("chk_Description.TabIndex")));
            this.chk_Description.Text = resourceManager1.GetString("chk_Description.Text");
            this.chk_Description.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("chk_Description.TextAlign")));
            this.chk_Description.Visible = ((bool)(resourceManager1.GetObject("chk_Description.Visible")));
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleDescription = resourceManager1.GetString("groupBox3.AccessibleDescription");
            this.groupBox3.AccessibleName = resourceManager1.GetString("groupBox3.AccessibleName");
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("groupBox3.Anchor")));
            this.groupBox3.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("groupBox3.BackgroundImage")));
            this.groupBox3.Controls.Add(this.scopeBox);
            this.groupBox3.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("groupBox3.Dock")));
            this.groupBox3.Enabled = ((bool)(resourceManager1.GetObject("groupBox3.Enabled")));
            this.groupBox3.Font = ((System.Drawing.Font)(resourceManager1.GetObject("groupBox3.Font")));
            this.groupBox3.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("groupBox3.ImeMode")));
            this.groupBox3.Location = ((System.Drawing.Point)(resourceManager1.GetObject("groupBox3.Location")));
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("groupBox3.RightToLeft")));
            this.groupBox3.Size = ((System.Drawing.Size)(resourceManager1.GetObject("groupBox3.Size")));
            this.groupBox3.TabIndex = ((int)(resourceManager1.GetObject("groupBox3.TabIndex")));
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = resourceManager1.GetString("groupBox3.Text");
            this.groupBox3.Visible = ((bool)(resourceManager1.GetObject("groupBox3.Visible")));
            // 
            // scopeBox
            // 
            this.scopeBox.AccessibleDescription = resourceManager1.GetString("scopeBox.AccessibleDescription");
            this.scopeBox.AccessibleName = resourceManager1.GetString("scopeBox.AccessibleName");
            this.scopeBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("scopeBox.Anchor")));
            this.scopeBox.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("scopeBox.BackgroundImage")));
            this.scopeBox.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("scopeBox.Dock")));
            this.scopeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scopeBox.Enabled = ((bool)(resourceManager1.GetObject("scopeBox.Enabled")));
            this.scopeBox.Font = ((System.Drawing.Font)(resourceManager1.GetObject("scopeBox.Font")));
            this.scopeBox.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("scopeBox.ImeMode")));
            this.scopeBox.IntegralHeight = ((bool)(resourceManager1.GetObject("scopeBox.IntegralHeight")));
            this.scopeBox.ItemHeight = ((int)(resourceManager1.GetObject("scopeBox.ItemHeight")));
            this.scopeBox.Items.AddRange(new object[] {
														  resourceManager1.GetString("scopeBox.Items"),
														  resourceManager1.GetString("scopeBox.Items1")});
            this.scopeBox.Location = ((System.Drawing.Point)(resourceManager1.GetObject("scopeBox.Location")));
            this.scopeBox.MaxDropDownItems = ((int)(resourceManager1.GetObject("scopeBox.MaxDropDownItems")));
            this.scopeBox.MaxLength = ((int)(resourceManager1.GetObject("scopeBox.MaxLength")));
            this.scopeBox.Name = "scopeBox";
            this.scopeBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("scopeBox.RightToLeft")));
            this.scopeBox.Size = ((System.Drawing.Size)(resourceManager1.GetObject("scopeBox.Size")));
            this.scopeBox.TabIndex = ((int)(resourceManager1.GetObject("scopeBox.TabIndex")));
            this.scopeBox.Text = resourceManager1.GetString("scopeBox.Text");
            this.scopeBox.Visible = ((bool)(resourceManager1.GetObject("scopeBox.Visible")));
            // 
            // groupBox4
            // 
            this.groupBox4.AccessibleDescription = resourceManager1.GetString("groupBox4.AccessibleDescription");
            this.groupBox4.AccessibleName = resourceManager1.GetString("groupBox4.AccessibleName");
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("groupBox4.Anchor")));
            this.groupBox4.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("groupBox4.BackgroundImage")));
            this.groupBox4.Controls.Add(this.formatBox);
            this.groupBox4.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("groupBox4.Dock")));
            this.groupBox4.Enabled = ((bool)(resourceManager1.GetObject("groupBox4.Enabled")));
            this.groupBox4.Font = ((System.Drawing.Font)(resourceManager1.GetObject("groupBox4.Font")));
            this.groupBox4.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("groupBox4.ImeMode")));
            this.groupBox4.Location = ((System.Drawing.Point)(resourceManager1.GetObject("groupBox4.Location")));
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("groupBox4.RightToLeft")));
            this.groupBox4.Size = ((System.Drawing.Size)(resourceManager1.GetObject("groupBox4.Size")));
            this.groupBox4.TabIndex = ((int)(resourceManager1.GetObject("groupBox4.TabIndex")));
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = resourceManager1.GetString("groupBox4.Text");
            this.groupBox4.Visible = ((bool)(resourceManager1.GetObject("groupBox4.Visible")));
            // 
            // formatBox
            // 
            this.formatBox.AccessibleDescription = resourceManager1.GetString("formatBox.AccessibleDescription");
            this.formatBox.AccessibleName = resourceManager1.GetString("formatBox.AccessibleName");
            this.formatBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("formatBox.Anchor")));
            this.formatBox.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("formatBox.BackgroundImage")));
            this.formatBox.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("formatBox.Dock")));
            this.formatBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatBox.Enabled = ((bool)(resourceManager1.GetObject("formatBox.Enabled")));
            this.formatBox.Font = ((System.Drawing.Font)(resourceManager1.GetObject("formatBox.Font")));
            this.formatBox.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("formatBox.ImeMode")));
            this.formatBox.IntegralHeight = ((bool)(resourceManager1.GetObject("formatBox.IntegralHeight")));
            this.formatBox.ItemHeight = ((int)(resourceManager1.GetObject("formatBox.ItemHeight")));
            this.formatBox.Items.AddRange(new object[] {
														   resourceManager1.GetString("formatBox.Items"),
														   resourceManager1.GetString("formatBox.Items1")});
            this.formatBox.Location = ((System.Drawing.Point)(resourceManager1.GetObject("formatBox.Location")));
            this.formatBox.MaxDropDownItems = ((int)(resourceManager1.GetObject("formatBox.MaxDropDownItems")));
            this.formatBox.MaxLength = ((int)(resourceManager1.GetObject("formatBox.MaxLength")));
            this.formatBox.Name = "formatBox";
            this.formatBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("formatBox.RightToLeft")));
            this.formatBox.Size = ((System.Drawing.Size)(resourceManager1.GetObject("formatBox.Size")));
            this.formatBox.TabIndex = ((int)(resourceManager1.GetObject("formatBox.TabIndex")));
            this.formatBox.Text = resourceManager1.GetString("formatBox.Text");
            this.formatBox.Visible = ((bool)(resourceManager1.GetObject("formatBox.Visible")));
            this.formatBox.SelectedIndexChanged += new System.EventHandler(this.formatBox_SelectedIndexChanged);
            // 
            // btn_Help
            // 
            this.btn_Help.AccessibleDescription = resourceManager1.GetString("btn_Help.AccessibleDescription");
            this.btn_Help.AccessibleName = resourceManager1.GetString("btn_Help.AccessibleName");
            this.btn_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resourceManager1.GetObject("btn_Help.Anchor")));
            this.btn_Help.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Help.BackgroundImage")));
            this.btn_Help.Dock = ((System.Windows.Forms.DockStyle)(resourceManager1.GetObject("btn_Help.Dock")));
            this.btn_Help.Enabled = ((bool)(resourceManager1.GetObject("btn_Help.Enabled")));
            this.btn_Help.FlatStyle = ((System.Windows.Forms.FlatStyle)(resourceManager1.GetObject("btn_Help.FlatStyle")));
            this.btn_Help.Font = ((System.Drawing.Font)(resourceManager1.GetObject("btn_Help.Font")));
            this.btn_Help.Image = ((System.Drawing.Image)(resourceManager1.GetObject("btn_Help.Image")));
            this.btn_Help.ImageAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Help.ImageAlign")));
            this.btn_Help.ImageIndex = ((int)(resourceManager1.GetObject("btn_Help.ImageIndex")));
            this.btn_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("btn_Help.ImeMode")));
            this.btn_Help.Location = ((System.Drawing.Point)(resourceManager1.GetObject("btn_Help.Location")));
            this.btn_Help.Name = "btn_Help";
            this.btn_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("btn_Help.RightToLeft")));
            this.btn_Help.Size = ((System.Drawing.Size)(resourceManager1.GetObject("btn_Help.Size")));
            this.btn_Help.TabIndex = ((int)(resourceManager1.GetObject("btn_Help.TabIndex")));
            this.btn_Help.Text = resourceManager1.GetString("btn_Help.Text");
            this.btn_Help.TextAlign = ((System.Drawing.ContentAlignment)(resourceManager1.GetObject("btn_Help.TextAlign")));
            this.btn_Help.Visible = ((bool)(resourceManager1.GetObject("btn_Help.Visible")));
            this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
            // 
            // SaveMetric
            // 
            this.AccessibleDescription = resourceManager1.GetString("$this.AccessibleDescription");
            this.AccessibleName = resourceManager1.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resourceManager1.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resourceManager1.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resourceManager1.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resourceManager1.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resourceManager1.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = ((System.Drawing.Size)(resourceManager1.GetObject("$this.ClientSize")));
            this.Controls.Add(this.btn_Help);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.chk_Description);
            this.Controls.Add(this.chk_Launch);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Save);
            this.Enabled = ((bool)(resourceManager1.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resourceManager1.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resourceManager1.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resourceManager1.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resourceManager1.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resourceManager1.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resourceManager1.GetObject("$this.MinimumSize")));
            this.Name = "SaveMetric";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resourceManager1.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resourceManager1.GetObject("$this.StartPosition")));
            this.Text = resourceManager1.GetString("$this.Text");
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.ResourceLoader.load_resources(this);

        }
        private void btn_Save_Click(object sender, System.EventArgs e)
        {
            try
            {
                string fileName = txt_FileName.Text;
                // Captured before the form is disposed below. The checkbox is only enabled in HTML
                // format, so XML saves never launch.
                bool launch = chk_Launch.Enabled && chk_Launch.Checked;
                if (this.SaveSetToFile(fileName))
                {
                    // On success the dialog result is set and the form disposed before the browser
                    // is opened on the saved path as a file URL.
                    this.DialogResult = DialogResult.OK;
                    this.Dispose(true);
                    if (launch)
                    {
                        Opener.OpenBrowser("file://" + fileName);
                    }
                }
                else
                {
                    // Failure output goes to the metric output pane: a generic message, then the
                    // exception and any inner exception. A declined overwrite prints only the
                    // generic message because lastError is null.
                    IIdeOutputPane pane = IdeCoreAccess.IdeOutput.Add("metric");
                    string message = QAResources.GetString("metric.save.list.error", txt_FileName.Text);
                    pane.OutputText(message, true);
                    if (this.lastError != null)
                    {
                        pane.OutputText(lastError.Message, true);
                        pane.OutputText(lastError.StackTrace, true);

                        if (lastError.InnerException != null)
                        {
                            pane.OutputText(lastError.InnerException.Message, true);
                            pane.OutputText(lastError.InnerException.StackTrace, true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, exception);
                }
            }
        }
        /// <summary>
        /// Starts the dialog in the nearest existing ancestor of the typed path. For C:\a\b\x.xml
        /// where only C:\a exists, the start folder is C:\a and the name is x.xml.
        /// </summary>
        private void btn_Browse_Click(object sender, EventArgs eventArgs)
        {
            string initialDirectory = txt_FileName.Text;
            string fileName = txt_FileName.Text;
            // If the text cannot be parsed as a path, for example when it is empty, the error is
            // swallowed and the raw text is used as both folder and file name.
            try
            {
                FileInfo file = new FileInfo(txt_FileName.Text);
                fileName = file.Name;
                DirectoryInfo directory = file.Directory;
                while (!directory.Exists && directory.Parent != null)
                {
                    directory = directory.Parent;
                }
                initialDirectory = directory.FullName;
            }
            catch
            {
            }
            try
            {
                using (var fileDialog = new OpenFileDialog())
                {
                    // An open dialog with CheckFileExists off, so the user can pick a name that
                    // does not exist yet.
                    fileDialog.CheckFileExists = false;
                    fileDialog.RestoreDirectory = true;
                    fileDialog.InitialDirectory = initialDirectory;
                    fileDialog.FileName = fileName;
                    if (this.formatBox.SelectedIndex == FORMAT_XML)
                    {
                        fileDialog.Filter = QAResources.GetString("audit.list.xml.extension");
                    }
                    else if (this.formatBox.SelectedIndex == FORMAT_HTML)
                    {
                        fileDialog.Filter = QAResources.GetString("audit.list.html.extension");
                    }
                    fileDialog.FilterIndex = 1;
                    // Only a confirmed choice updates both the text box and the table's
                    // SaveDirectory, which the next dialog opens with.
                    if (fileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        this.txt_FileName.Text = fileDialog.FileName;
                        m_objTable.SaveDirectory = fileDialog.FileName;
                    }
                }
            }
            catch (Exception exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, exception);
                }
            }
        }
        /// <summary>
        /// Keeps the extension in step with the format. report.xml becomes report.html for HTML,
        /// matching .xml in any case. The XML branch matches .html only as written in lowercase.
        /// </summary>
        private void formatBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string fileName = txt_FileName.Text;
                if (this.formatBox.SelectedIndex == FORMAT_XML)
                {
                    if (fileName.EndsWith(".html"))
                    {
                        fileName = fileName.Substring(0, fileName.Length - 5) + ".xml";
                    }
                    // Launch and description only apply to HTML output, so they are disabled here
                    // and re-enabled in the HTML branch.
                    chk_Launch.Enabled = false;
                    chk_Description.Enabled = false;
                }
                else if (this.formatBox.SelectedIndex == FORMAT_HTML)
                {
                    if (fileName.ToLower().EndsWith(".xml"))
                    {
                        fileName = fileName.Substring(0, fileName.Length - 4) + ".html";
                    }
                    chk_Launch.Enabled = true;
                    chk_Description.Enabled = true;
                }
                txt_FileName.Text = fileName;
            }
            catch (Exception exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, exception);
                }
            }
        }
        /// <summary>
        /// Shows context help only when the IDE returns a help service; otherwise it does nothing.
        /// </summary>
        private void ShowHelp()
        {
            var helpServices = (IOTAHelpServices)ElreviaIDE.GetService(typeof(IOTAHelpServices));
            if (helpServices != null)
                helpServices.ShowContextHelp(15022);
        }
        /// <summary>
        /// Routes F1 to the same help as the Help button. Marking the event handled stops the
        /// default help processing.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
            hevent.Handled = true;
        }
        private void btn_Help_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }
		#endregion
	}
}
