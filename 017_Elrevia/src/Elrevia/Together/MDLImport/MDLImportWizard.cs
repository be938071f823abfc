using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.MDLImport
{
  /// <summary>
  /// Collects the model file, scale and bounds option for an MDL import, and runs the importer
  /// with them when Finish is clicked (the aliases the tool asks for are asked by the importer).
  /// </summary>
  public class MDLImportWizard : System.Windows.Forms.Form
  {
    const double scaleDouble = 0.3;
    private const String LOG_FILE_NAME = "mdlimport.log";

    private MDLImporter myImporter;
    private String myProjectFolder;
    private String myProjectName;

    private System.Windows.Forms.TextBox mdlfilepath = new TextBox();
    private System.Windows.Forms.TextBox scaleFactor = new TextBox();
    private System.Windows.Forms.CheckBox checkBounds = new CheckBox();
    private System.Windows.Forms.Button Finish = new Button();

    public MDLImportWizard(String projectFileName, MDLImporter importer)
    {
      myImporter = importer;
      if (projectFileName.LastIndexOf(".") > -1) {
        projectFileName = projectFileName.Substring(0, projectFileName.LastIndexOf("."));
      }
      myProjectName = projectFileName;
      myProjectFolder = myImporter.GetProjectFolder();
      IdeService.Instance.InitLocale();
      InitializeComponent();
      scaleFactor.Text = Convert.ToString(scaleDouble);
      validate();
    }

    private void InitializeComponent()
    {
      Label label1 = new Label();
      Button Browse = new Button();
      Button Cancel = new Button();
      Button Help = new Button();
      Text = MDLImportModule.getString("MDLImport.Title");
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(440, 130);
      mdlfilepath.SetBounds(10, 12, 330, 20);
      mdlfilepath.TextChanged += new EventHandler(mdlfilepath_TextChanged);
      Browse.SetBounds(350, 10, 80, 23);
      Browse.Text = MDLImportModule.getString("MDLImport.Browse");
      Browse.Click += new EventHandler(Browse_Click);
      label1.SetBounds(10, 45, 100, 20);
      label1.Text = MDLImportModule.getString("MDLImport.ScaleLabel");
      scaleFactor.SetBounds(110, 42, 60, 20);
      scaleFactor.Validating += new System.ComponentModel.CancelEventHandler(scaleFactor_Validating);
      checkBounds.SetBounds(190, 42, 240, 20);
      checkBounds.Text = MDLImportModule.getString("MDLImport.Bounds");
      Finish.SetBounds(180, 95, 80, 23);
      Finish.Text = MDLImportModule.getString("MDLImport.Finish");
      Finish.DialogResult = DialogResult.OK;
      Finish.Click += new EventHandler(Finish_Click);
      Cancel.SetBounds(265, 95, 80, 23);
      Cancel.Text = MDLImportModule.getString("MDLImport.Cancel");
      Cancel.DialogResult = DialogResult.Cancel;
      Help.SetBounds(350, 95, 80, 23);
      Help.Text = MDLImportModule.getString("MDLImport.Help");
      Help.Click += new EventHandler(Help_Click);
      Controls.AddRange(new Control[] { mdlfilepath, Browse, label1, scaleFactor, checkBounds, Finish, Cancel, Help });
      AcceptButton = Finish;
      CancelButton = Cancel;
    }

    private void Help_Click(object sender, System.EventArgs e)
    {
      IdeService.Instance.ShowHelpTopicFromKeyword("Help.Topic.ProjectFromMDL");
    }

    /// <summary>
    /// A failed import keeps the dialog open so the input can be corrected.
    /// </summary>
    private void Finish_Click(object sender, System.EventArgs e)
    {
      if (!myImporter.ExecuteImport(fillParameters()))
      {
        DialogResult = DialogResult.None;
      }
    }

    private void validate()
    {
      Finish.Enabled = mdlfilepath.Text.Trim().Length > 0;
    }

    /// <summary>
    /// The arguments of the MDX wizard, with the MDL file as the model file.
    /// </summary>
    private IList fillParameters()
    {
      ArrayList parameters = new ArrayList();
      if ( (myProjectFolder != null) && (myProjectFolder.Length > 0) )
      {
        String dirName = myProjectFolder;
        if (dirName.EndsWith("\\"))
          dirName = dirName.Substring(0, dirName.Length - 1);
        parameters.Add("-d");
        parameters.Add("\"" + dirName + "\"");
      }
      parameters.Add("-model");
      parameters.Add(MDXImportWizard.MODEL_FOLDER + "_" + myProjectName);
      parameters.Add("-p");
      if ( (myProjectName != null) && (myProjectName.Length > 0) )
      {
        parameters.Add("-project");
        parameters.Add("\"" + myProjectName + "\"");
      }
      if (scaleFactor.Text.Length > 0)
      {
        parameters.Add("-scale");
        parameters.Add(scaleFactor.Text.Replace(",", "."));
      }
      if (checkBounds.Checked)
      {
        parameters.Add("-bounds");
      }
      parameters.Add("-logfile");
      myImporter.SetLogFileName(System.IO.Path.Combine(myProjectFolder, LOG_FILE_NAME));
      parameters.Add("\"" + myImporter.GetLogFileName() + "\"");
      parameters.Add("-log:errors");
      parameters.Add("-modelfile");
      parameters.Add("\"" + mdlfilepath.Text.Trim() + "\"");
      return parameters;
    }

    private void Browse_Click(object sender, System.EventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Filter = MDLImportModule.getString("MDLImport.FileFilter");
      openFileDialog.RestoreDirectory = true;
      openFileDialog.Title = MDLImportModule.getString("MDLImport.Title");
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        mdlfilepath.Text = openFileDialog.FileName;
      }
    }

    private void mdlfilepath_TextChanged(object sender, System.EventArgs e)
    {
      validate();
    }

    private void scaleFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      double result = 0;
      if (!Double.TryParse(scaleFactor.Text, out result) || result == 0)
      {
        MessageBox.Show(MDLImportModule.getString("MDLImport.Scale"), MDLImportModule.getString("MDLImport.Scale.Caption"));
        scaleFactor.Text = Convert.ToString(scaleDouble);
        e.Cancel = true;
      }
    }
  }
}
