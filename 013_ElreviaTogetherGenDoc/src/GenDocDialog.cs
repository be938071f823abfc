/*
 * Shows a modal dialog that collects documentation-generation settings and passes them to a
 * GenDocOptioner, which DocCommand then hands to a DocGenerator. The constructor picks a starting
 * scope from the context entity, finds the root entity for that scope and loads the saved options
 * into the controls. When OK is pressed, runGenerator prepares the output folder, rebuilds the
 * root from the selected scope and writes the control values back into the same optioner.
 * DocCommand later runs generation in a fixed order, and each step after model traversal runs only
 * if the generator was not interrupted.
 */
namespace Elrevia.Together.GenDoc {
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.IO;
  using Elrevia.Together.OpenAPI3.Model.Elements;
  using Elrevia.Together.OpenAPI3.Diagram;
  using Elrevia.Together.OpenAPI3.Model.Utils;
  using Elrevia.Together.OpenAPI3.Config;
  using Elrevia.Together.OpenAPI3.Commands;
  using Elrevia.Together.InternalAPI.Diagnostics;
  using Elrevia.Together.GenDoc.Util;
  using Elrevia.Together.OpenAPI3.IDECore;
  using Elrevia.Together.OpenAPI3.IDECore.Project;
  using Elrevia.Studio.ToolsAPI;
  using Elrevia.Together.InternalAPI.IDEInterop;
 
  public class GenDocDialog : Form {

    private System.Windows.Forms.Button okButon;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button helpButton;
    private System.Windows.Forms.GroupBox scopeGroupBox;
    private System.Windows.Forms.GroupBox optionsGroupBox;
    private System.Windows.Forms.RadioButton scopeCurrent;
    private System.Windows.Forms.RadioButton scopeCurrentWithSubpackages;
    private System.Windows.Forms.RadioButton scopeDiagram;
    private System.Windows.Forms.RadioButton scopeAll;
    
    private System.Windows.Forms.TextBox outputDirTextBox;
    private System.Windows.Forms.Label outputDirLabel;

    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.CheckBox imageCheckBox;
    private System.Windows.Forms.CheckBox navigationCheckBox;
    private System.Windows.Forms.CheckBox launcherCheckBox;
    private System.Windows.Forms.Button browse;

    private GenDocOptioner myOptioner;
    private GenDocTracer _myTracer;
    /// <summary>
    /// Created lazily on first use, so the constructor's error path and the later methods all share
    /// one tracer instance.
    /// </summary>
    private GenDocTracer myTracer{
      get{
        if (_myTracer == null){
          _myTracer = new GenDocTracer();
        }
        return _myTracer;
      }
    }

    /// <summary>
    ///  Contains the initial selected element in the MMV if any.
    /// </summary>    
    private Entity myContextElement = null;

    public GenDocOptioner optioner(){
      return myOptioner;
    }

    public GenDocTracer tracer(){
      return myTracer;
    }

    private int startScope;
    
    /// <summary>
    /// The starting scope follows the context: a diagram selects CURRENT_DIAGRAM, a project selects
    /// ALL, and anything else selects CURRENT_PACKAGE; CURRENT_PACKAGE_WITH_SUBPACKAGES is never
    /// preselected.
    /// </summary>
    public GenDocDialog(Entity contextElement) {
      IdeService.Instance.InitLocale();
      myContextElement = contextElement;
            
      if (MetaInfoResolver.isDigram(contextElement)){
        startScope = Scope.CURRENT_DIAGRAM;
      } else if (MetaInfoResolver.isProject(contextElement)){
        startScope = Scope.ALL;
      } else {
        startScope = Scope.CURRENT_PACKAGE;
      }                      
      // Controls must exist before the checks below set their state.
      InitializeComponent();
      // Only the diagram radio button can be disabled, and it stays enabled only if the context is
      // a diagram or some diagram is active.
      scopeDiagram.Enabled = testActiveDiagram(contextElement);
      scopeAll.Checked = Scope.ALL == startScope;
      scopeCurrentWithSubpackages.Checked = Scope.CURRENT_PACKAGE_WITH_SUBPACKAGES == startScope;
      scopeDiagram.Checked = Scope.CURRENT_DIAGRAM == startScope;
      scopeCurrent.Checked = Scope.CURRENT_PACKAGE == startScope;     
      
      try {
        // The options are built for the root of the starting scope; runGenerator sets the root
        // again for whatever scope the user finally picks.
        myOptioner = new GenDocOptioner(HandleContextForRoot(myContextElement, startScope));
        launcherCheckBox.Checked = myOptioner.LaunchViewer;
        imageCheckBox.Checked = myOptioner.GenerateImages;        
        navigationCheckBox.Checked = myOptioner.Navigation;
        
        // With no saved folder, the default is the project folder plus out/doc, e.g. "C:\proj\"
        // becomes "C:\proj\out\doc".
        if (null == myOptioner.OutputFolder || 0 >= myOptioner.OutputFolder.Length){
          myOptioner.OutputFolder = Path.Combine(fixDirectoryString(getRootFolder()), "out", "doc");
        }
        outputDirTextBox.Text = myOptioner.OutputFolder;
      } catch (Exception){
        myTracer.traceException("gendoc_options_init_error");
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    
 
    /// <summary>
    /// The three check boxes start checked here, and the constructor then overwrites them from the
    /// stored options; typing in the folder box triggers validate on every change.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(GenDocDialog));
      this.okButon = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.helpButton = new System.Windows.Forms.Button();
      this.scopeGroupBox = new System.Windows.Forms.GroupBox();
      this.scopeAll = new System.Windows.Forms.RadioButton();
      this.scopeCurrentWithSubpackages = new System.Windows.Forms.RadioButton();
      this.scopeDiagram = new System.Windows.Forms.RadioButton();
      this.scopeCurrent = new System.Windows.Forms.RadioButton();
      this.optionsGroupBox = new System.Windows.Forms.GroupBox();
      this.browse = new System.Windows.Forms.Button();
      this.launcherCheckBox = new System.Windows.Forms.CheckBox();
      this.navigationCheckBox = new System.Windows.Forms.CheckBox();
      this.imageCheckBox = new System.Windows.Forms.CheckBox();
      this.outputDirLabel = new System.Windows.Forms.Label();
      this.outputDirTextBox = new System.Windows.Forms.TextBox();
      this.scopeGroupBox.SuspendLayout();
      this.optionsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // okButon
      // 
      this.okButon.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.okButon, "okButon");
      this.okButon.Name = "okButon";
      this.okButon.Click += new System.EventHandler(this.runGenerator);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      // 
      // helpButton
      // 
      resources.ApplyResources(this.helpButton, "helpButton");
      this.helpButton.Name = "helpButton";
      this.helpButton.Click += new System.EventHandler(this.OnBtnHelpClick);
      // 
      // scopeGroupBox
      // 
      this.scopeGroupBox.Controls.Add(this.scopeAll);
      this.scopeGroupBox.Controls.Add(this.scopeCurrentWithSubpackages);
      this.scopeGroupBox.Controls.Add(this.scopeDiagram);
      this.scopeGroupBox.Controls.Add(this.scopeCurrent);
      resources.ApplyResources(this.scopeGroupBox, "scopeGroupBox");
      this.scopeGroupBox.Name = "scopeGroupBox";
      this.scopeGroupBox.TabStop = false;
      // 
      // scopeAll
      // 
      resources.ApplyResources(this.scopeAll, "scopeAll");
      this.scopeAll.Name = "scopeAll";
      // 
      // scopeCurrentWithSubpackages
      // 
      resources.ApplyResources(this.scopeCurrentWithSubpackages, "scopeCurrentWithSubpackages");
      this.scopeCurrentWithSubpackages.Name = "scopeCurrentWithSubpackages";
      // 
      // scopeDiagram
      // 
      resources.ApplyResources(this.scopeDiagram, "scopeDiagram");
      this.scopeDiagram.Name = "scopeDiagram";
      // 
      // scopeCurrent
      // 
      resources.ApplyResources(this.scopeCurrent, "scopeCurrent");
      this.scopeCurrent.Name = "scopeCurrent";
      this.scopeCurrent.TabStop = true;
      // 
      // optionsGroupBox
      // 
      this.optionsGroupBox.Controls.Add(this.browse);
      this.optionsGroupBox.Controls.Add(this.launcherCheckBox);
      this.optionsGroupBox.Controls.Add(this.navigationCheckBox);
      this.optionsGroupBox.Controls.Add(this.imageCheckBox);
      this.optionsGroupBox.Controls.Add(this.outputDirLabel);
      this.optionsGroupBox.Controls.Add(this.outputDirTextBox);
      resources.ApplyResources(this.optionsGroupBox, "optionsGroupBox");
      this.optionsGroupBox.Name = "optionsGroupBox";
      this.optionsGroupBox.TabStop = false;
      // 
      // browse
      // 
      resources.ApplyResources(this.browse, "browse");
      this.browse.Name = "browse";
      this.browse.Click += new System.EventHandler(this.browseButtonClick);
      // 
      // launcherCheckBox
      // 
      this.launcherCheckBox.Checked = true;
      this.launcherCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.launcherCheckBox, "launcherCheckBox");
      this.launcherCheckBox.Name = "launcherCheckBox";
      // 
      // navigationCheckBox
      // 
      this.navigationCheckBox.Checked = true;
      this.navigationCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.navigationCheckBox, "navigationCheckBox");
      this.navigationCheckBox.Name = "navigationCheckBox";
      // 
      // imageCheckBox
      // 
      this.imageCheckBox.Checked = true;
      this.imageCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.imageCheckBox, "imageCheckBox");
      this.imageCheckBox.Name = "imageCheckBox";
      // 
      // outputDirLabel
      // 
      resources.ApplyResources(this.outputDirLabel, "outputDirLabel");
      this.outputDirLabel.Name = "outputDirLabel";
      // 
      // outputDirTextBox
      // 
      resources.ApplyResources(this.outputDirTextBox, "outputDirTextBox");
      this.outputDirTextBox.Name = "outputDirTextBox";
      this.outputDirTextBox.TextChanged += new System.EventHandler(this.validate);
      // 
      // GenDocDialog
      // 
      this.AcceptButton = this.okButon;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.optionsGroupBox);
      this.Controls.Add(this.scopeGroupBox);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButon);
      this.Controls.Add(this.helpButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GenDocDialog";
      this.ShowInTaskbar = false;
      this.scopeGroupBox.ResumeLayout(false);
      this.optionsGroupBox.ResumeLayout(false);
      this.optionsGroupBox.PerformLayout();
      this.ResumeLayout(false);

      ldr.ResourceLoader.load_resources(this);

    }


    #region Help

    /// <summary>
    /// Key passed to both the optimizer's Start and Finish in DocCommand.execute, so the two calls
    /// are paired.
    /// </summary>
    internal static string GENDOC_PROCESS_ID = "genDoc";

    private void ShowHelp() {
      IOTAHelpServices Manager = (IOTAHelpServices)ElreviaIDE.GetService(typeof(IOTAHelpServices));
      if(Manager != null) {
        Manager.ShowContextHelp(15008);
      }
    }

    protected override void OnHelpRequested(HelpEventArgs hevent) {
      ShowHelp();
      // Marking the event handled keeps it from also reaching parent controls.
      hevent.Handled = true;
    }

    private void OnBtnHelpClick(object sender, EventArgs e) {
      ShowHelp();
    }
    #endregion



    /// <summary>
    ///  We have the radio buttons that control what is generated, together with checkboxes.
    ///  When this button is pressed, the communication between the GUI and the option bean is done.
    ///  We also remove any loose folders we may find.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void runGenerator(object sender, EventArgs e) {
      // The OK button closes the form through its DialogResult, and resetting it here keeps the
      // dialog open on every early return below; only the last line sets OK again.
      DialogResult = DialogResult.None;
      if (null == myOptioner){
        return;
      }
      string outputPath = outputDirTextBox.Text;
      outputPath = fixDirectoryString(outputDirTextBox.Text.ToString());

      // A missing folder must be confirmed before it is created, while an existing folder is
      // deleted with all its contents once the user agrees.
      if (!Directory.Exists(outputPath)){
        DialogResult dr = MessageBox.Show(StringUtility.getFormattedString("Confirmation_Create",outputPath), StringUtility.getString("Confirmation_3"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (DialogResult.No == dr){
          return;
        }
      } else {    
        DialogResult dr = MessageBox.Show(StringUtility.getString("Delete_files_question"), StringUtility.getString("Confirmation_del_files"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        if (DialogResult.Cancel == dr){
          return;
        } 
        myTracer.traceTabbedKey("Deleting_files");
        try{
          Directory.Delete(outputPath, true);
        } catch (Exception exc){
          // A failed delete is only traced, and the code goes on to CreateDirectory, which
          // succeeds if the folder still exists.
          myTracer.traceError(exc.Message);
        }       
      }     
      try {
        Directory.CreateDirectory(outputPath);
      } catch (Exception exps) {
        // If the folder cannot be created, the error is shown and the dialog stays open.
        MessageBox.Show(exps.Message,StringUtility.getString("pane_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      int scope = HandleScopeSelection();
      // The root is recomputed because the chosen scope may differ from the starting one, e.g.
      // switching from a package to ALL gives the enclosing project.
      Entity entityOfRoot = HandleContextForRoot(myContextElement, scope);
      myOptioner.OutputFolder = outputPath;
      myOptioner.GenerationScope = scope;
      myOptioner.ContextElement = myContextElement;
      myOptioner.SetRootObject(entityOfRoot);

      IPluginConfig config = Elrevia.Together.OpenAPI3.Config.PluginConfigAccess.getInstance();
      // The stylesheet and the CSS file are both taken from the plugin's CONFIG directory.
      string cfgPath = Path.Combine(config.getDirectory(Elrevia.Together.OpenAPI3.Config.PluginConfigDirectory.CONFIG), "uml.xsl");
      DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Debug, "GenDoc config path: ", cfgPath);

      myOptioner.XSLTransformation = cfgPath;
      
      string cssPath = Path.Combine(config.getDirectory(Elrevia.Together.OpenAPI3.Config.PluginConfigDirectory.CONFIG), "stylesheet.css");
      DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Debug, "GenDoc css path: ", cssPath);
      
      myOptioner.CSSPath = cssPath;
      myOptioner.GenerateImages = imageCheckBox.Checked;
      myOptioner.Navigation = navigationCheckBox.Checked;
      myOptioner.LaunchViewer = launcherCheckBox.Checked;
      
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Trims whitespace and trailing separators, e.g. "  C:\out\doc\/ " gives "C:\out\doc", so the
    /// Path.Combine calls add no doubled separator.
    /// </summary>
    private string fixDirectoryString(string testDir){
      testDir = testDir.Trim();
      testDir = testDir.TrimEnd(new char[]{'/', '\\'});
      testDir = testDir.Trim();
      return testDir;
    }

    /// <summary>
    /// Determines the root gendoc entity for the given scope.
    /// </summary>
    /// <returns>The current root element selected in the MMV</returns>
    private Entity HandleContextForRoot(Entity element, int scope){
      if (null == element){        
        myTracer.traceException("no_context");
      }
      if (scope == Scope.CURRENT_DIAGRAM){
        if (MetaInfoResolver.isDigram(element)){
          return element;
        }
        IDiagram activeDiagram = DiagramManagerAccess.Manager.ActiveDiagram;
        if (null == activeDiagram){
          myTracer.traceException("no_diagram");
        }        
        Entity diagramRef = activeDiagram.DiagramReference;        
        return diagramRef;
      } else if (scope == Scope.ALL){
        return getProject(element);
      } else {
        //the scope is package or lower - if the user has selected any class as root
        //then use the parent package instead
        if (("Package").Equals(element.getUniqueName().getMetaclass()) || ("Project").Equals(element.getUniqueName().getMetaclass())){
          return element;
        } else {
          return HandleContextForRoot(element.getParent(), scope);
        }
      }      
    }
    /// <summary>
    /// Returns the element if it is a project, and otherwise the nearest ancestor whose metaclass
    /// is Project.
    /// </summary>
    private Entity getProject(Entity element){
      if (("Project").Equals(element.getUniqueName().getMetaclass())){
        return element;
      } else {
        return ModelSearchHelper.FindParentByMetaclass(element, new String[]{"Project"});
      }
    }

    private bool testActiveDiagram(Entity element){
      if (MetaInfoResolver.isDigram(element)){
        return true;
      }
      IDiagram activeDiagram = DiagramManagerAccess.Manager.ActiveDiagram;
      if (null == activeDiagram){
        return false;
      }
      return true;
    }


    private int HandleScopeSelection(){
      // ALL is the fallback and is returned when none of the other three radio buttons is checked,
      // which covers scopeAll.
      int scope = Scope.ALL;
      if (scopeCurrent.Checked){
        scope = Scope.CURRENT_PACKAGE;
      } else if (scopeCurrentWithSubpackages.Checked){
        scope = Scope.CURRENT_PACKAGE_WITH_SUBPACKAGES;
      } else if (scopeDiagram.Checked){
        scope = Scope.CURRENT_DIAGRAM;
      }
      return scope;
    }

    /// <summary>
    /// A project found in the supported project group supplies its own folder; otherwise the folder
    /// is the name placed under the libraries model support path.
    /// </summary>
    private string getRootFolder(){
			string folder = null;
			string projectName = getProject(myContextElement).getUniqueName().getName();			
			IIdeProject project = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(projectName);
			if (null != project){
				folder = ((VFS.PlatformProject)project).Folder;
			} else {
				folder = Path.Combine(IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath(), projectName);
			}
      return folder;
    }
    private void browseButtonClick(object sender, System.EventArgs e) {
      FolderBrowserDialog dirDialog = new FolderBrowserDialog();
      if (DialogResult.OK == dirDialog.ShowDialog()){
        // "out" and "doc" are appended to the chosen folder, matching the constructor's default
        // layout.
        outputDirTextBox.Text = Path.Combine(fixDirectoryString(dirDialog.SelectedPath), "out", "doc");
      } 
    }
    private void validate(object sender, System.EventArgs e) {
      if (isValid()){
        okButon.Enabled = true;
      } else {
        okButon.Enabled = false;
      }
    }
    /// <summary>
    /// The path is valid only if it is not empty, contains no invalid file-name characters
    /// (separators and colons are allowed), contains no quote, has no first colon past index 1, and
    /// is rooted. For example "C:\docs" passes because its colon is at index 1, while "ab:c" fails
    /// because its colon is at index 2.
    /// </summary>
    private bool isValid(){
      string path = fixDirectoryString(outputDirTextBox.Text);
      if ("".Equals(path)){
        return false;
      }
      char[] chars = Path.GetInvalidFileNameChars();
      foreach (char chr in chars){
        switch(chr){
          case '/':
          case '\\':          
            break;
          case ':':
            break;
          default:
            if (-1 != path.IndexOf(chr)) {
              return false;
            }
            break;
        }
      }
      if (-1 != path.IndexOf('\"') || 1 < path.IndexOf(':')) {
        return false;
      }
      if (!Path.IsPathRooted(path)){
        return false;
      }
      return true; 
    }
    /// <summary>
    /// Runs one generation pass for a finished optioner; execute is the only entry point.
    /// </summary>
    internal class DocCommand
    {
      private DocGenerator generator = null;
      private GenDocOptioner myOptioner = null;
     
      public DocCommand(GenDocOptioner optioner, GenDocTracer tracer)
      {
       generator = new DocGenerator(optioner, tracer);
	     myOptioner = optioner; 	
	    }

      public void execute()
      {
        Elrevia.Together.OpenAPI3.Model.Elements.IModelResourceOptimizer optimizer = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getOptimizer();
        // Start and Finish bracket traversal and image generation, and the finally block runs
        // Finish even if the command throws. The XSL transform and the later steps run after
        // Finish.
        optimizer.Start(GenDocDialog.GENDOC_PROCESS_ID);
        try
        {
          // here we need to start the Com model API command
          Elrevia.Together.OpenAPI3.Commands.CommandProcessorAccess.CommandProcessor.ExecuteCommand(new Elrevia.Together.OpenAPI3.Commands.Command(new Elrevia.Together.OpenAPI3.Commands.CommandHandler(this.TraverseModel)));
          if (!generator.interrupted() && myOptioner.GenerateImages){
            generator.GenerateImages();
          }
        }
        finally
        {
          optimizer.Finish(GenDocDialog.GENDOC_PROCESS_ID);
        }
        // Each step after this one checks the interrupt flag again, so a stop during any step
        // skips every step that follows.
        if (!generator.interrupted()){
          generator.doXslTransformation();
        }
        if (!generator.interrupted() && myOptioner.LaunchViewer){
          generator.LaunchViewer();
        }
        if (!generator.interrupted()){
          generator.Finish();
        }
      }

      /// <summary>
      /// The data array is ignored, and the method only starts the generator's documentation pass.
      /// </summary>
      public void TraverseModel(object[] data)
      {
        generator.GenerateDocumnetation();
      }
    }
  } 
}
