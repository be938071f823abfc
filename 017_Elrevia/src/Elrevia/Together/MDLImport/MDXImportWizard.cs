/*
 * Dialog that collects an MDX model file path, a scale factor and a bounds option, builds from
 * them and the project folder and name a list of command-line style arguments, and hands that list
 * to the MDLImporter when Finish is clicked. The constructor strips the extension from the project
 * file name, reads the project folder from the importer, fills the scale box with the default, and
 * calls validate so that Finish starts disabled until a path is entered. Both typing in the path
 * box and picking a file with Browse call validate again. A scale that does not parse, or parses
 * to zero, is replaced with the default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.MDLImport{
  public class MDXImportWizard : System.Windows.Forms.Form
  {
    /// <summary>
    /// Default scale shown at startup and restored whenever the typed scale is rejected.
    /// </summary>
    const double scaleDouble = 0.3;
    
    /// <summary>
    /// Prefix joined with "_" and the project name to form the -model argument.
    /// </summary>
    public const String MODEL_FOLDER = "ModelSupport";
    private const String LOG_FILE_NAME = "mdximport.log";
    
    private MDLImporter myImporter;
    private String myProjectFolder;
    private String myProjectName;

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label msgDescription;
    private System.Windows.Forms.Label msgGreeting;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.CheckBox checkBounds;
    private System.Windows.Forms.TextBox scaleFactor;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button Help;
    private System.Windows.Forms.Button Cancel;
    private System.Windows.Forms.Button Finish;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button Browse;
    private System.Windows.Forms.TextBox mdxfilepath;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public MDXImportWizard(String projectFileName, MDLImporter importer)
    {
      myImporter = importer;
      // Cuts at the last dot, so "App.v2.proj" becomes "App.v2"; a name without a dot is kept
      // whole.
      if (projectFileName.LastIndexOf(".") > -1) {
		projectFileName = projectFileName.Substring(0, projectFileName.LastIndexOf("."));
      }
      myProjectName = projectFileName;
      myProjectFolder = myImporter.GetProjectFolder();
      
      // Make sure locale is initialized before InitializeComponent() is called
      // so that resources can be loaded
      IdeService.Instance.InitLocale();

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Convert.ToString uses the current culture, so a comma-decimal culture shows "0,3";
      // fillParameters later turns the comma back into a dot.
      scaleFactor.Text = Convert.ToString(scaleDouble); 
      // The path box is still empty here, so Finish starts disabled.
      validate();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDXImportWizard));
		this.panel1 = new System.Windows.Forms.Panel();
		this.pictureBox1 = new System.Windows.Forms.PictureBox();
		this.msgDescription = new System.Windows.Forms.Label();
		this.msgGreeting = new System.Windows.Forms.Label();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.checkBounds = new System.Windows.Forms.CheckBox();
		this.scaleFactor = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.Help = new System.Windows.Forms.Button();
		this.Cancel = new System.Windows.Forms.Button();
		this.Finish = new System.Windows.Forms.Button();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.Browse = new System.Windows.Forms.Button();
		this.mdxfilepath = new System.Windows.Forms.TextBox();
		this.panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
		this.groupBox2.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.BackColor = System.Drawing.Color.White;
		this.panel1.Controls.Add(this.pictureBox1);
		this.panel1.Controls.Add(this.msgDescription);
		this.panel1.Controls.Add(this.msgGreeting);
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Name = "panel1";
		// 
		// pictureBox1
		// 
		resources.ApplyResources(this.pictureBox1, "pictureBox1");
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.TabStop = false;
		// 
		// msgDescription
		// 
		resources.ApplyResources(this.msgDescription, "msgDescription");
		this.msgDescription.Name = "msgDescription";
		// 
		// msgGreeting
		// 
		resources.ApplyResources(this.msgGreeting, "msgGreeting");
		this.msgGreeting.Name = "msgGreeting";
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add(this.checkBounds);
		this.groupBox2.Controls.Add(this.scaleFactor);
		this.groupBox2.Controls.Add(this.label1);
		resources.ApplyResources(this.groupBox2, "groupBox2");
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.TabStop = false;
		// 
		// checkBounds
		// 
		resources.ApplyResources(this.checkBounds, "checkBounds");
		this.checkBounds.Name = "checkBounds";
		// 
		// scaleFactor
		// 
		resources.ApplyResources(this.scaleFactor, "scaleFactor");
		this.scaleFactor.Name = "scaleFactor";
		this.scaleFactor.Validating += new System.ComponentModel.CancelEventHandler(this.scaleFactor_Validating);
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// Help
		// 
		resources.ApplyResources(this.Help, "Help");
		this.Help.Name = "Help";
		this.Help.Click += new System.EventHandler(this.Help_Click);
		// 
		// Cancel
		// 
		this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(this.Cancel, "Cancel");
		this.Cancel.Name = "Cancel";
		// 
		// Finish
		// 
		this.Finish.DialogResult = System.Windows.Forms.DialogResult.OK;
		resources.ApplyResources(this.Finish, "Finish");
		this.Finish.Name = "Finish";
		this.Finish.Click += new System.EventHandler(this.Finish_Click);
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.Browse);
		this.groupBox1.Controls.Add(this.mdxfilepath);
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		// 
		// Browse
		// 
		resources.ApplyResources(this.Browse, "Browse");
		this.Browse.Name = "Browse";
		this.Browse.Click += new System.EventHandler(this.Browse_Click);
		// 
		// mdxfilepath
		// 
		resources.ApplyResources(this.mdxfilepath, "mdxfilepath");
		this.mdxfilepath.Name = "mdxfilepath";
		this.mdxfilepath.TextChanged += new System.EventHandler(this.mdxfilepath_TextChanged);
		// 
		// MDXImportWizard
		// 
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.Help);
		this.Controls.Add(this.Cancel);
		this.Controls.Add(this.Finish);
		this.Controls.Add(this.groupBox2);
		this.Controls.Add(this.panel1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.Name = "MDXImportWizard";
		this.ShowInTaskbar = false;
		this.panel1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);
		Loader.ResourceLoader.load_resources(this);
	}

	/// <summary>
	/// The Help button and F1 (through OnHelpRequested) both open this one help topic keyword.
	/// </summary>
	private void ShowHelp()
      {
            IdeService.Instance.ShowHelpTopicFromKeyword("Help.Topic.ProjectFromMDL");
      }
      
      protected override void OnHelpRequested(HelpEventArgs hevent)
      {
            // The base call raises the HelpRequested event, so any attached handlers run before
            // the topic opens.
            base.OnHelpRequested(hevent);
            ShowHelp();
      }
      
      private void Help_Click(object sender, System.EventArgs e)
      {
        ShowHelp();
      }

      private void Finish_Click(object sender, System.EventArgs e)
      {
        IList parameters = fillParameters();
        // Finish has DialogResult.OK, so a click would close the dialog; a failed import resets it
        // to None, which keeps the dialog open so the user can change the inputs.
        if (!myImporter.ExecuteImportMDX(parameters))
        {
          DialogResult = DialogResult.None;
        }
      }
      private void validate() {
		// A path made only of whitespace counts as empty, so "   " keeps Finish disabled.
		Finish.Enabled = mdxfilepath.Text.Trim().Length > 0;
      }
      
      /// <summary>
      /// Arguments are added in a fixed order: -d folder, -model, -p, -project name, -scale,
      /// -bounds, -logfile path, -log:errors, -modelfile path. The folder, project, log and model
      /// file values are wrapped in double quotes.
      /// </summary>
      private IList fillParameters()
      {
        ArrayList parameters = new ArrayList();

        if ( (myProjectFolder != null) && (myProjectFolder.Length > 0) )
        {
          String dirName = myProjectFolder;
          // Removes one trailing backslash, so "C:\Proj\" becomes "C:\Proj" before it is quoted.
          if (dirName.EndsWith("\\"))
            dirName = dirName.Substring(0, dirName.Length - 1);
          parameters.Add("-d");
          parameters.Add("\"" + dirName + "\"");
        }

        String modelName = MODEL_FOLDER + "_" + myProjectName;
        if ( (modelName != null) && (modelName.Length > 0) ) 
        {
          parameters.Add("-model");
          parameters.Add(modelName);
        }

        // -p is added every time and has no value of its own.
        parameters.Add("-p");        
        if ( (myProjectName != null) && (myProjectName.Length > 0) )
        {
          parameters.Add("-project");
          parameters.Add("\"" + myProjectName + "\"");
        }
        if ( (scaleFactor.Text != null) && (scaleFactor.Text.Length > 0) )
        {
          String sDouble = scaleFactor.Text;
          // "0,5" becomes "0.5", so the scale is passed with a dot whatever the UI culture.
          sDouble = sDouble.Replace(",", ".");
          parameters.Add("-scale");
          parameters.Add(sDouble);
        }
        if (checkBounds.Checked == true)
        {
          parameters.Add("-bounds");
        }
        parameters.Add("-logfile");
        // Side effect: every call sets the importer's log path to mdximport.log inside the project
        // folder, then reads it back for the argument.
        myImporter.SetLogFileName(System.IO.Path.Combine(myProjectFolder, LOG_FILE_NAME));
        parameters.Add("\"" + myImporter.GetLogFileName() + "\"");
        parameters.Add("-log:errors");
        String fileName = mdxfilepath.Text.Trim();
        if (fileName != null)
        {
			parameters.Add("-modelfile");
			parameters.Add("\"" + fileName + "\"");
        }
        
        return parameters;
      }

      private void Browse_Click(object sender, System.EventArgs e)
      {
		OpenFileDialog openFileDialog = new OpenFileDialog();
		// The filter and title come from localized strings, and RestoreDirectory restores the
		// current directory after the dialog closes.
		openFileDialog.Filter = MDLImportModule.getString("MDXImport.FileFilter");
		openFileDialog.FilterIndex = 1;
		openFileDialog.RestoreDirectory = true;
		openFileDialog.Title = MDLImportModule.getString("MDXImport.Title");
		if (openFileDialog.ShowDialog() == DialogResult.OK)
		{
			mdxfilepath.Text = openFileDialog.FileName;
			validate();
		}
	  }

      private void mdxfilepath_TextChanged(object sender, System.EventArgs e)
      {
        validate();
      }

      /// <summary>
      /// Runs when focus leaves the scale box. Text that fails to parse, or parses to exactly 0,
      /// shows a message, restores 0.3 and sets Cancel, which keeps focus in the box; negative
      /// values pass.
      /// </summary>
      private void scaleFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
		bool wrongDouble = false;
		double result = 0;
		try
		{
			result = Convert.ToDouble(scaleFactor.Text);
		}
		catch(System.FormatException)
		{
			wrongDouble = true;
		}
		finally
		{
			// The check sits in finally so it covers both a parse failure and a successful parse
			// that yields zero.
			if (wrongDouble || (result == 0))
			{
				MessageBox.Show(MDLImportModule.getString("MDLImport.Scale"), MDLImportModule.getString("MDLImport.Scale.Caption"));
				scaleFactor.Text = Convert.ToString(scaleDouble);
				e.Cancel = true;
			}
		}
      }
   }
}
