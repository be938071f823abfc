/*
 * Shows a dialog that lets the user pick a design pattern from a registry tree and apply it to the
 * current model selection. The nested Context class reads the IDE action context once and works
 * out the selected element, diagram, target container, link ends, bounds and language. From these
 * and the chosen root, UpdateCurrentRegistryView builds a filtered shortcut view, and the tree is
 * rebuilt from it. Selecting a node shows its description, fetches and caches the pattern, passes
 * it the context as input properties, hosts its property control and lists its errors. Closing
 * with OK applies the pattern and keeps the dialog open if that fails. A static shortcut id lets
 * the next wizard reselect the last used pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.DesignModel;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters;
using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;
using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;

namespace Elrevia.Together.DesignPatterns.UI
{
  /// <summary>
  /// Dialog for selecting and applying a design pattern.
  /// </summary>
  public class PatternWizard : System.Windows.Forms.Form
  {
    #region --- Aux context class
    /// <summary>
    /// Holds the model elements a pattern is applied to. Every field is filled in the constructor
    /// and only read afterwards by the wizard.
    /// </summary>
    internal class Context
    {
      private IActionContext ActionContext;
      public PatternCategory PatternCategory;
      public Element SelectedElement;
      public Element SelectedDiagram;
      public Entity Client;
      public Entity Supplier;
      public Entity Container;
      public Entity Diagram;
      public System.Drawing.Rectangle Bounds;
      public String Language;

      /// <summary>
      /// Throws ArgumentNullException for a null action context. SelectedElement is only set for
      /// the ArchitectureModel, Diagram and Menu use areas; in any other area it stays null and the
      /// constructor returns early, leaving Diagram, Container and Language at their defaults.
      /// </summary>
      public Context(IActionContext actioncontext, PatternCategory category)
      {
        ActionContext = actioncontext;
        PatternCategory = category;
        SelectedElement = null;
        SelectedDiagram = null;
        Client = null;
        Supplier = null;
        Container = null;
        Diagram = null;
        Bounds = System.Drawing.Rectangle.Empty;
        Language = String.Empty;

        if (ActionContext == null)
          throw new ArgumentNullException("actioncontext", "Action context must be specified when applying a pattern.");

        SelectedElement = null;
        // Determine the selected element
        if (ActionContext.UseArea == ActionUseArea.ArchitectureModel || ActionContext.UseArea == ActionUseArea.Diagram || ActionContext.UseArea == ActionUseArea.Menu)
        {
          // With nothing selected on the diagram, the diagram itself becomes the selected element,
          // which is the case the Container rule at the end of the constructor tests for.
          SelectedElement = ActionContext.Subject;
          if (SelectedElement == null)
            SelectedElement = ActionContext.Diagram;

          SelectedDiagram = ActionContext.Diagram;
          // For non-link patterns on these two diagram classes, the selection is replaced by the
          // first sibling of the diagram (a child of the diagram's parent) whose registration
          // class is "SD20_Interaction". If there is none, the earlier selection is kept.
          if (PatternCategory != PatternCategory.Link && 
              (ActionContext.DiagramRegistrationClass == "SequenceDiagram20" || 
               ActionContext.DiagramRegistrationClass == "CommunicationDiagram20"))
          {
            Container sd = (Container)SelectedDiagram.getParent();
            EntityEnumeration children = sd.childEntities();
            while (children.hasMoreElements())
            {
              Entity child = children.next();
              if (child.getPropertyValue(CoreProperty.REGISTRATION_CLASS)
                  == "SD20_Interaction")
              {
                SelectedElement = child;
                break;
              }
            }
          }
          // For these two diagram classes the diagram's own children are searched instead. The
          // first "Interaction Container Link" whose destination is an "Interaction Container"
          // makes that destination the selected element.
          if (PatternCategory != PatternCategory.Link && 
              (ActionContext.DiagramRegistrationClass == "rc:Sequence Diagram" 
               || ActionContext.DiagramRegistrationClass == "rc:Collaboration Diagram"))
          {
            EntityEnumeration children = ((Container)(Entity)SelectedDiagram).children();
            while (children.hasMoreElements())
            {
              Entity child = children.next();
              if (child.getPropertyValue(CoreProperty.REGISTRATION_CLASS)
                  == "Interaction Container Link"
                  && ((Link)child).Destination != null
                  && ((Link)child).Destination.getPropertyValue(CoreProperty.REGISTRATION_CLASS)
                  == "Interaction Container")
              {
                SelectedElement = ((Link)child).Destination;
                break;
              }
            }
          }
        }
        // Only a Rectangle value is taken. Otherwise Bounds stays Empty, and SetPatternParameters
        // then leaves out the invocation rectangle.
        object oReturn = ActionContext.GetParameter("$bounds");
        if (oReturn is System.Drawing.Rectangle)
          Bounds = (System.Drawing.Rectangle)oReturn;

        // Link ends are read only when there is a subject. A parameter that is missing or is not a
        // Reference leaves Client or Supplier null.
        if (ActionContext.Subject != null)
        {
          Reference source = ActionContext.GetParameter("Source") as Reference;
          if (source != null)
            Client = source.getEntity();

          Reference destination = ActionContext.GetParameter("Destination") as Reference;
          if (destination != null)
            Supplier = destination.getEntity();
        }

        // A selection that is neither an Entity nor a Reference cannot be resolved, so the
        // diagram, container and language lookups are skipped.
        if (DereferenceEntity(SelectedElement) == null)
        {
          return;
        }
        // Determine the proper Container
        Entity container = DereferenceEntity(SelectedElement).getParent();
        // The language comes from the nearest "Project" ancestor. When there is none, Language
        // stays empty and no language filter is applied.
        Entity tgtModel  = ModelSearchHelper.FindParentByMetaclass(DereferenceEntity(SelectedElement), "Project", true);
        
        if (tgtModel != null)
        {
          this.Language = tgtModel.getPropertyValue(CoreProperty.LANGUAGE);
        }

        // An explicit diagram from the action context is preferred. Otherwise PatternHelper looks
        // for a diagram that shows the element.
        Diagram         = SelectedDiagram != null ? DereferenceEntity(SelectedDiagram) : PatternHelper.FindDiagramForElement(SelectedElement);
        // Example: clicking on an empty area of a class diagram gives no subject, so
        // SelectedElement is the diagram. The IDs match and the diagram is a class diagram, so the
        // diagram's parent becomes the container. In every other case the selected entity itself
        // is the container.
        Container       = (Diagram != null) 
                          && DereferenceEntity(SelectedElement).getUniqueName().getID() == Diagram.getUniqueName().getID()
                          && SourceMetaclasses.IsAnyClassDiagram(Diagram.getPropertyValue(CoreProperty.REGISTRATION_CLASS))
                             ? container : DereferenceEntity(SelectedElement);
      }
    }
    #endregion
    /// <summary>
    /// Entry always added last to the roots combo. Choosing it means no sub-root condition is set
    /// on the view filter.
    /// </summary>
    static private String ALL_PATTERNSROOTS = DPResources.GetString("$dlg_pattern_wizard_all_trees");
    /// <summary>
    /// Static, so it outlives a single dialog. -1 means nothing has been remembered yet.
    /// PatternWizard_Closing sets it and RestoreLastSelection reads it.
    /// </summary>
    static private int    m_nMruShortcutId = -1;

    #region Fields
    #region - UI controls - private controls
    private System.Windows.Forms.Panel      PnlBottom;
    private System.Windows.Forms.Button     BtnCancel;
    private System.Windows.Forms.Button     BtnOk;
    private System.Windows.Forms.GroupBox   divider;
    private System.Windows.Forms.ImageList  imglstNodeImages;

    private System.Windows.Forms.Panel      BkgrPanel;
    private System.Windows.Forms.Panel      DescrPanel;
    private System.Windows.Forms.Panel      panel2;
    private System.Windows.Forms.Panel      PropPanel;
    private System.Windows.Forms.Splitter   splitter2;
    private System.Windows.Forms.Panel      TreeViewPanel;
    private System.Windows.Forms.Label      label4;
    private System.Windows.Forms.Splitter   horizSplitter;
    private System.Windows.Forms.Label      label5;
    private System.Windows.Forms.Label      label1;
    private System.Windows.Forms.TreeView   trvPatterns;
    private System.Windows.Forms.Panel      pnlPatternProperties;
    private System.Windows.Forms.TabControl tabctrlInfo;
    private System.Windows.Forms.TabPage    tabpageDescription;
    private System.Windows.Forms.TabPage    tabpageErrors;
    private System.Windows.Forms.RichTextBox rtbxDescription;
    private System.Windows.Forms.WebBrowser htmlDescription;
    private System.Windows.Forms.RichTextBox rtbxErrors;
    private System.Windows.Forms.ComboBox   cbxPatternsRoots;
    #endregion
    private System.ComponentModel.IContainer components;
    #region - Impl'. members
    /// <summary>
    /// Built once in the constructor and set to null in Dispose. Most logic methods dereference it.
    /// </summary>
    private Context  m_context;
    /// <summary>
    /// Set by SetErrorsInfo. ControlsEnabler reads it to keep OK disabled while errors are listed.
    /// </summary>
    private bool     m_bHasErrors;
    /// <summary>
    /// Together with m_objCurrentPattern this forms a one-entry cache keyed by UPID, filled in
    /// GetSelectedPattern.
    /// </summary>
    private String   m_sCurrentUPID;
    private IPattern m_objCurrentPattern;
    /// <summary>
    /// The registry view behind the tree. It is released through RemoveView before a new one
    /// replaces it.
    /// </summary>
    private ISRegistryView m_objCurrentView;
    /// <summary>
    /// Cleared whenever a pattern UI is loaded. It is set only once Apply is actually called, so
    /// the final EnableOk in Closing can tell an attempted apply from a skipped one.
    /// </summary>
    private bool         isDoApply;
    private Button _btnHelp;
    /// <summary>
    /// The current pattern when it accepts grid-change callbacks. It is detached before the
    /// properties panel is refilled.
    /// </summary>
    private ITempletePropertyListener listener = null;
    #endregion
    #endregion
    #region --- Construction & Destruction
    /// <summary>
    /// Order matters. InitializeComponent must run before LoadResources, which sets control texts.
    /// The context must exist before CreatePatternRootsList, because selecting the last combo item
    /// raises SelectedIndexChanged, and that handler already calls UpdatePatternsTree, which reads
    /// m_context. The explicit UpdatePatternsTree call then rebuilds the tree a second time.
    /// </summary>
    public PatternWizard(IActionContext objContext, PatternCategory category)
    {    
      Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();  
      LoadResources(); 

      //
      // Fill the form
      //

      // Initialize context
      m_context = new Context(objContext, category);
      // Fill the list of patterns roots
      CreatePatternRootsList();
      // Fill the tree of patterns
      this.UpdatePatternsTree();
    }

    #region - Auxiliar API-related methods
    /// <summary>
    /// Replaces the designer texts with localized strings from DPResources.
    /// </summary>
    private void LoadResources()
    {
      this.BtnCancel.Text = DPResources.GetString("$dlg_pattern_wizard_cancel");
      this.BtnOk.Text     = DPResources.GetString("$dlg_pattern_wizard_ok");
      this.label1.Text    = DPResources.GetString("$dlg_pattern_wizard_patterns");
      this.label5.Text    = DPResources.GetString("$dlg_pattern_wizard_trees");
      this.label4.Text    = DPResources.GetString("$dlg_pattern_wizard_property");
      this.tabpageDescription.Text = DPResources.GetString("$dlg_pattern_wizard_description");
      this.tabpageErrors.Text      = DPResources.GetString("$dlg_pattern_wizard_errors");
      this.Text                    = DPResources.GetString("$dlg_pattern_wizard_title");
    }

    /// <summary>
    /// Uses a temporary unfiltered shortcut view only to list the names of the top-level shortcuts,
    /// then removes that view again. The "all roots" entry is appended after them and selected.
    /// </summary>
    private void CreatePatternRootsList()
    {
      IPatternShortcutRegistryFilter pShortCutFilter = new ShortcutRegistryFilter();
      ISRegistryView shortCutView
        = PatternRegistryAccess.ShortcutRegistry.CreateView(pShortCutFilter);

      this.cbxPatternsRoots.BeginUpdate();
      this.cbxPatternsRoots.Items.Clear();
      if (shortCutView != null)
      {
        ISRegistryViewNode shortcutRoot = shortCutView.Root;
        for (int i=0; i < shortcutRoot.Count; i++)
        {
          this.cbxPatternsRoots.Items.Add(shortcutRoot[i].Shortcut.Name);
        }
      }
      this.cbxPatternsRoots.Items.Add(ALL_PATTERNSROOTS);
      // Changing the selection from none to the last item raises SelectedIndexChanged, so the tree
      // is first built from inside this call.
      this.cbxPatternsRoots.SelectedIndex = this.cbxPatternsRoots.Items.Count-1;
      this.cbxPatternsRoots.EndUpdate();
      PatternRegistryAccess.ShortcutRegistry.RemoveView(shortCutView);
    }
    #endregion

    #region --- Component Designer generated code
    /// <summary>
    /// Control layout and sizes come from the form's resources through ApplyResources. Only the
    /// event wiring and a few fixed properties are set in code here.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources;
      resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternWizard));

      this.PnlBottom = new System.Windows.Forms.Panel();
      this._btnHelp = new System.Windows.Forms.Button();
      this.BtnCancel = new System.Windows.Forms.Button();
      this.BtnOk = new System.Windows.Forms.Button();
      this.divider = new System.Windows.Forms.GroupBox();
      this.BkgrPanel = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.TreeViewPanel = new System.Windows.Forms.Panel();
      this.trvPatterns = new System.Windows.Forms.TreeView();
      this.imglstNodeImages = new System.Windows.Forms.ImageList(this.components);
      this.label1 = new System.Windows.Forms.Label();
      this.cbxPatternsRoots = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.PropPanel = new System.Windows.Forms.Panel();
      this.pnlPatternProperties = new System.Windows.Forms.Panel();
      this.label4 = new System.Windows.Forms.Label();
      this.horizSplitter = new System.Windows.Forms.Splitter();
      this.DescrPanel = new System.Windows.Forms.Panel();
      this.tabctrlInfo = new System.Windows.Forms.TabControl();
      this.tabpageDescription = new System.Windows.Forms.TabPage();
      this.htmlDescription = new System.Windows.Forms.WebBrowser();
      this.rtbxDescription = new System.Windows.Forms.RichTextBox();
      this.tabpageErrors = new System.Windows.Forms.TabPage();
      this.rtbxErrors = new System.Windows.Forms.RichTextBox();
      this.PnlBottom.SuspendLayout();
      this.BkgrPanel.SuspendLayout();
      this.panel2.SuspendLayout();
      this.TreeViewPanel.SuspendLayout();
      this.PropPanel.SuspendLayout();
      this.DescrPanel.SuspendLayout();
      this.tabctrlInfo.SuspendLayout();
      this.tabpageDescription.SuspendLayout();
      this.tabpageErrors.SuspendLayout();
      this.SuspendLayout();
      // 
      // PnlBottom
      // 
      this.PnlBottom.Controls.Add(this._btnHelp);
      this.PnlBottom.Controls.Add(this.BtnCancel);
      this.PnlBottom.Controls.Add(this.BtnOk);
      this.PnlBottom.Controls.Add(this.divider);
      resources.ApplyResources(this.PnlBottom, "PnlBottom");
      this.PnlBottom.Name = "PnlBottom";
      // 
      // _btnHelp
      // 
      resources.ApplyResources(this._btnHelp, "_btnHelp");
      this._btnHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnHelp.Name = "_btnHelp";
      this._btnHelp.Click += new System.EventHandler(this.OnHelpClicked);
      // 
      // BtnCancel
      // 
      resources.ApplyResources(this.BtnCancel, "BtnCancel");
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Name = "BtnCancel";
      // 
      // BtnOk
      // 
      resources.ApplyResources(this.BtnOk, "BtnOk");
      this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.BtnOk.Name = "BtnOk";
      // 
      // divider
      // 
      resources.ApplyResources(this.divider, "divider");
      this.divider.Name = "divider";
      this.divider.TabStop = false;
      // 
      // BkgrPanel
      // 
      this.BkgrPanel.Controls.Add(this.panel2);
      this.BkgrPanel.Controls.Add(this.horizSplitter);
      this.BkgrPanel.Controls.Add(this.DescrPanel);
      resources.ApplyResources(this.BkgrPanel, "BkgrPanel");
      this.BkgrPanel.Name = "BkgrPanel";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.TreeViewPanel);
      this.panel2.Controls.Add(this.splitter2);
      this.panel2.Controls.Add(this.PropPanel);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // TreeViewPanel
      // 
      this.TreeViewPanel.Controls.Add(this.trvPatterns);
      this.TreeViewPanel.Controls.Add(this.label1);
      this.TreeViewPanel.Controls.Add(this.cbxPatternsRoots);
      this.TreeViewPanel.Controls.Add(this.label5);
      resources.ApplyResources(this.TreeViewPanel, "TreeViewPanel");
      this.TreeViewPanel.Name = "TreeViewPanel";
      // 
      // trvPatterns
      // 
      resources.ApplyResources(this.trvPatterns, "trvPatterns");
      this.trvPatterns.HideSelection = false;
      this.trvPatterns.ImageList = this.imglstNodeImages;
      this.trvPatterns.ItemHeight = 16;
      this.trvPatterns.Name = "trvPatterns";
      this.trvPatterns.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.trvPatterns_AfterCollapse);
      this.trvPatterns.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvPatterns_AfterSelect);
      this.trvPatterns.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.trvPatterns_AfterExpand);
      // 
      // imglstNodeImages
      // 
      this.imglstNodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstNodeImages.ImageStream")));
      this.imglstNodeImages.TransparentColor = System.Drawing.Color.Lime;
      this.imglstNodeImages.Images.SetKeyName(0, "");
      this.imglstNodeImages.Images.SetKeyName(1, "");
      this.imglstNodeImages.Images.SetKeyName(2, "");
      this.imglstNodeImages.Images.SetKeyName(3, "");
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // cbxPatternsRoots
      // 
      resources.ApplyResources(this.cbxPatternsRoots, "cbxPatternsRoots");
      this.cbxPatternsRoots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxPatternsRoots.Name = "cbxPatternsRoots";
      this.cbxPatternsRoots.SelectedIndexChanged += new System.EventHandler(this.cbxPatternsRoots_SelectedIndexChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // splitter2
      // 
      resources.ApplyResources(this.splitter2, "splitter2");
      this.splitter2.Name = "splitter2";
      this.splitter2.TabStop = false;
      // 
      // PropPanel
      // 
      this.PropPanel.Controls.Add(this.pnlPatternProperties);
      this.PropPanel.Controls.Add(this.label4);
      resources.ApplyResources(this.PropPanel, "PropPanel");
      this.PropPanel.Name = "PropPanel";
      // 
      // pnlPatternProperties
      // 
      this.pnlPatternProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.pnlPatternProperties, "pnlPatternProperties");
      this.pnlPatternProperties.Name = "pnlPatternProperties";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label4.Name = "label4";
      // 
      // horizSplitter
      // 
      resources.ApplyResources(this.horizSplitter, "horizSplitter");
      this.horizSplitter.Name = "horizSplitter";
      this.horizSplitter.TabStop = false;
      // 
      // DescrPanel
      // 
      this.DescrPanel.Controls.Add(this.tabctrlInfo);
      resources.ApplyResources(this.DescrPanel, "DescrPanel");
      this.DescrPanel.Name = "DescrPanel";
      // 
      // tabctrlInfo
      // 
      this.tabctrlInfo.Controls.Add(this.tabpageDescription);
      this.tabctrlInfo.Controls.Add(this.tabpageErrors);
      resources.ApplyResources(this.tabctrlInfo, "tabctrlInfo");
      this.tabctrlInfo.Name = "tabctrlInfo";
      this.tabctrlInfo.SelectedIndex = 0;
      // 
      // tabpageDescription
      // 
      this.tabpageDescription.Controls.Add(this.htmlDescription);
      this.tabpageDescription.Controls.Add(this.rtbxDescription);
      resources.ApplyResources(this.tabpageDescription, "tabpageDescription");
      this.tabpageDescription.Name = "tabpageDescription";
      // 
      // htmlDescription
      // 
      resources.ApplyResources(this.htmlDescription, "htmlDescription");
      this.htmlDescription.MinimumSize = new System.Drawing.Size(20, 20);
      this.htmlDescription.Name = "htmlDescription";
      //
      // rtbxDescription
      // 
      resources.ApplyResources(this.rtbxDescription, "rtbxDescription");
      this.rtbxDescription.Name = "rtbxDescription";
      this.rtbxDescription.ReadOnly = true;
      // 
      // tabpageErrors
      // 
      this.tabpageErrors.Controls.Add(this.rtbxErrors);
      resources.ApplyResources(this.tabpageErrors, "tabpageErrors");
      this.tabpageErrors.Name = "tabpageErrors";
      // 
      // rtbxErrors
      // 
      resources.ApplyResources(this.rtbxErrors, "rtbxErrors");
      this.rtbxErrors.Name = "rtbxErrors";
      this.rtbxErrors.ReadOnly = true;
      // 
      // PatternWizard
      // 
      this.AcceptButton = this.BtnOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.BtnCancel;
      this.Controls.Add(this.BkgrPanel);
      this.Controls.Add(this.PnlBottom);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PatternWizard";
      this.ShowInTaskbar = false;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.PatternWizard_Closing);
      this.PnlBottom.ResumeLayout(false);
      this.BkgrPanel.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.TreeViewPanel.ResumeLayout(false);
      this.PropPanel.ResumeLayout(false);
      this.DescrPanel.ResumeLayout(false);
      this.tabctrlInfo.ResumeLayout(false);
      this.tabpageDescription.ResumeLayout(false);
      this.tabpageErrors.ResumeLayout(false);
      this.ResumeLayout(false);            

      ldr.ResourceLoader.load_resources(this);
    }
    #endregion

    #region Clean up any resources being used.
    /// <summary>
    /// Clean up resources
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose( bool disposing )
    {
      // The properties panel is cleared before base.Dispose, which disposes child controls, so the
      // pattern-owned UI control is detached first and not disposed with the form.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
        m_objCurrentPattern = null;
        this.pnlPatternProperties.Controls.Clear();
        this.m_context = null;
        this.listener = null;
      }
      base.Dispose( disposing );
    }
    #endregion
    #endregion

    #region --- Class logic - initialization (inc. UI)
    /// <summary>
    /// Reads through m_context, so it is only valid between construction and Dispose.
    /// </summary>
    public PatternCategory PatternCategory
    {
      get { return m_context.PatternCategory; }
    }
    #region - Tree view related methods
    /// <summary>
    /// Rebuilds everything that depends on the view. The steps are: the filtered view, then the
    /// tree, expanding top-level nodes, restoring the remembered selection, and only then the
    /// description, the pattern UI and the button states, which all depend on the selected node.
    /// </summary>
    private void UpdatePatternsTree()
    {
      // Updated the current registry view
      UpdateCurrentRegistryView();
      //
      // Updates the tree of patterns
      this.trvPatterns.BeginUpdate();
      // Clearing the nodes also drops the selection, so SelectedNode stays null unless
      // RestoreLastSelection finds the remembered shortcut.
      this.trvPatterns.Nodes.Clear();
      // The view is null when no element was selected, so the tree stays empty and OK ends up
      // disabled.
      if (m_objCurrentView != null)
      {
        ISRegistryViewNode registryTree = m_objCurrentView.Root;
        // Load the patterns and categories registry data to form a Tree
        LoadViewNodeData(null, registryTree);
      }
      // Sets a readable view
      ProvideReadableView();
      RestoreLastSelection();
      this.trvPatterns.EndUpdate();
      // Retrieves the description of the selected item
      this.SetDescription();
      // Load pattern's UI control (if any)
      this.LoadPatternUIControl();
      // Enable/Disable OK, Help and Cancel buttons 
      ControlsEnabler();
    }

    /// <summary>
    /// If the remembered shortcut is not in the filtered tree, the tree is left without a
    /// selection.
    /// </summary>
    private void RestoreLastSelection()
    {
      if (m_nMruShortcutId == -1)
        return;

      TreeNode found = RestoreLastSelection_SearchInSubtree(trvPatterns.Nodes, m_nMruShortcutId);
      if (found != null)
        trvPatterns.SelectedNode = found;
    }

    /// <summary>
    /// Depth-first, pre-order search that returns the first node whose shortcut Id matches. Nodes
    /// whose tag is not a shortcut item are skipped but their children are still searched.
    /// </summary>
    static protected TreeNode RestoreLastSelection_SearchInSubtree(
      TreeNodeCollection nodes, int nDesiredId)
    {
      foreach (TreeNode node in nodes)
      {
        IPatternShortcutItem item = node.Tag as IPatternShortcutItem;
        if (item != null && item.Id == nDesiredId)
          return node;
        TreeNode result = RestoreLastSelection_SearchInSubtree(node.Nodes, nDesiredId);
        if (result != null)
          return result;
      }
      return null;
    }

    /// <summary>
    /// Mirrors the view tree one to one. A null parent means the children go to the tree's top
    /// level, and each child is recursed into right after it is added.
    /// </summary>
    private void LoadViewNodeData(TreeNode objParentTreeNode, ISRegistryViewNode objViewNode)
    {
      for (int i = 0, childrenCount = objViewNode.Count; i < childrenCount; i++)
      {
        ISRegistryViewNode viewChild = objViewNode[i];
        PatternTreeNode objTreeNode = new PatternTreeNode(viewChild.Shortcut);
        if (objParentTreeNode != null)
          objParentTreeNode.Nodes.Add(objTreeNode);
        else
          trvPatterns.Nodes.Add(objTreeNode);
        LoadViewNodeData(objTreeNode, viewChild);
      }
    }
    #endregion

    #region - Registry and other matters
    /// <summary>
    /// Returns an Entity unchanged and resolves a Reference to its entity. Null or any other
    /// element type gives null.
    /// </summary>
    public static Entity DereferenceEntity(Element element)
    {
      Entity elem = element as Entity;
      if (elem != null) {
        return elem;
      }

      Reference r = element as Reference;
      if (r != null) {
        return r.getEntity();
      }
      
      return null;
    }

    /// <summary>
    /// Without a selected element the previous view, possibly null, is kept unchanged. Otherwise
    /// the old view is released and a filter is assembled from the context and the combo's chosen
    /// root.
    /// </summary>
    private void UpdateCurrentRegistryView()
    {
      if (m_context.SelectedElement == null)
        return;

      if (m_objCurrentView != null)
        PatternRegistryAccess.ShortcutRegistry.RemoveView(m_objCurrentView);

      m_objCurrentView = null;
      String sDiagramClass = null;
      String sTargetClass  = null;
      // Both classes are set only when a diagram was found, so the shape-type fallback to the
      // diagram class applies only when the container's registration class is null.
      if (m_context.Diagram != null)
      {
        sDiagramClass = m_context.Diagram.getPropertyValue(CoreProperty.REGISTRATION_CLASS);
        sTargetClass  = m_context.Container.getPropertyValue(CoreProperty.REGISTRATION_CLASS);
      }
     
      IPatternCompositeShortcutRegistryFilter objCompositeFilter
        = new CompositeShortcutRegistryFilter();
      // Only valid and visible shortcuts are listed, whatever the context.
      objCompositeFilter.ShortcutFilter.SetCondition(ShortcutRegistryFilter.ValidCondition, true);
      objCompositeFilter.ShortcutFilter.SetCondition(ShortcutRegistryFilter.VisibleCondition, true);
      String root = cbxPatternsRoots.SelectedItem as String;
      if (root != null && !root.Equals(ALL_PATTERNSROOTS))
      {
        objCompositeFilter.ShortcutFilter.SetCondition(ShortcutRegistryFilter.SubRootCondition, root);
      }
      if (sDiagramClass != null)
      {
        objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.DiagramCondition, sDiagramClass);
      }
      if (sTargetClass != null)
        objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.ShapeTypeCondition, sTargetClass);
      else if (sDiagramClass != null)
        objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.ShapeTypeCondition, sDiagramClass);

      if (m_context.Language.Length > 0)
        objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.LanguageCondition, m_context.Language);

      // Elements for which LibraryUtils.IsLibraryElement is true only get patterns with the Design
      // goal.
      if (LibraryUtils.IsLibraryElement(m_context.Container))
      {
        objCompositeFilter.RegistryFilter.SetCondition(
          RegistryFilter.GoalCondition,
          PatternGoal.Design);
      }

      
      // PatternCategory.None means no category filter. Link patterns are further narrowed when
      // both a target class and a supplier are known, using a three-item array: container class,
      // supplier class and language.
      if (PatternCategory != PatternCategory.None)
      {
        objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.CategoryCondition, m_context.PatternCategory);

        if (m_context.PatternCategory == PatternCategory.Link)
        {
          if (sTargetClass != null && m_context.Supplier != null)
          {
            objCompositeFilter.RegistryFilter.SetCondition(RegistryFilter.DestinationShapeTypeCondition,
              new String [] { 
                sTargetClass, m_context.Supplier.getPropertyValue(CoreProperty.REGISTRATION_CLASS), m_context.Language
              }
            );
          }
        }
      }

      this.m_objCurrentView = PatternRegistryAccess.ShortcutRegistry.CreateView(objCompositeFilter);
    }
    #endregion

    #region - Pattern source UI load & description-related methods
    /// <summary>
    /// Loads pattern's UI control (if any).
    /// </summary>
    private void LoadPatternUIControl()
    {
      // The previous pattern's grid callback is removed first, so a grid that is no longer shown
      // cannot change the OK state.
      if (listener != null)      
        listener.setGridPropertyChanged(null);
      this.pnlPatternProperties.Controls.Clear();
      IPattern objPattern = GetSelectedPattern();
      this.isDoApply = false;
      if (objPattern != null)
      {
        // Prepare must succeed before the "$ui" property is read. If it fails, no control is
        // hosted, but the pattern's errors are still shown below.
        if (objPattern.Prepare())
        {
          Control ctlUI = objPattern.GetProperties()["$ui"] as Control;
          if (ctlUI != null)
          {
            ctlUI.Dock = DockStyle.Fill;
            this.pnlPatternProperties.Controls.Add(ctlUI);
            // Only a PropertyGrid gets special handling. When CheckLicense fails for the current
            // UPID it is greyed out; otherwise a listener-capable pattern is wired to re-check OK
            // on every edit. Other controls are just docked.
            if (ctlUI is PropertyGrid) {
                PropertyGrid grid = ctlUI as PropertyGrid;
                if (!DPResources.CheckLicense(this.m_sCurrentUPID))
                {
                    grid.Enabled = false;
                    grid.ViewForeColor = SystemColors.GrayText;
                }
                else if ( objPattern is ITempletePropertyListener)
                {
                    listener = objPattern as ITempletePropertyListener;
                    listener.setGridPropertyChanged(grid_PropertyValueChanged);
                }
            }
          }
        }
        // Passing true switches to the Errors tab when anything is reported.
        SetErrorsInfo(objPattern, true);
      }
    }

    /// <summary>
    /// Re-runs CanApply after each grid edit. An exception from it counts as not applicable.
    /// </summary>
    private void grid_PropertyValueChanged(object sender, object parameter) {
        if (listener != null && m_objCurrentPattern != null)
        {
            try {
                EnableOk(m_objCurrentPattern.CanApply());
            } catch(Exception ) {
                EnableOk(false);
            }
        }
    }

    /// <summary>
    /// Clearing the error box only on enable means a disabled OK keeps whatever errors explain it.
    /// </summary>
    private void EnableOk(bool enable) {
        BtnOk.Enabled = enable;
        if (enable)
        {
           rtbxErrors.Clear(); 
        }
    }

    /// <summary>
    /// Folders show their folder description and components show their registry description. No
    /// item or a null text gives an empty description. The format is chosen by prefix: "{\rtf1\"
    /// goes to the rich text box as RTF, a case-insensitive "&lt;html" goes to the browser, and
    /// anything else is converted into the rich text box by HtmlUtil.
    /// </summary>
    private void SetDescription()
    {
      String sDescription = null;
      IPatternShortcutItem item = GetSelectedShortcutItem();
      if (item != null)
      {
        if (item.Type == PatternShortcutType.Folder)
        {
          sDescription = item.FolderDescription;
        }
        else
        {
          IPatternRegistryItem objComponentItem = item.RegistryItem;
          if (objComponentItem != null)
          {
            sDescription = objComponentItem.Description;
          }
        }
      }
      if (sDescription == null)
        sDescription = "";

      rtbxDescription.Clear();
      // The browser is reset to an empty document first, so an earlier pattern's HTML never stays
      // visible under a new description.
      htmlDescription.DocumentText = "<html></html>\0";
      if (htmlDescription.Visible)
        htmlDescription.Document.ExecCommand("Refresh", false, null);

      if (sDescription.StartsWith(@"{\rtf1\"))
      {
        this.rtbxDescription.Rtf = sDescription;
        // The rich text box and the browser share the tab page; BringToFront decides which one is
        // visible.
        this.rtbxDescription.BringToFront();
      }
      else if (sDescription.StartsWith("<html", StringComparison.InvariantCultureIgnoreCase))
      {
        // A visible browser already has a document to write into. Otherwise the text is assigned
        // through DocumentText.
        if (htmlDescription.Visible) {
          htmlDescription.Document.Write(sDescription); 
        }
        else
            htmlDescription.DocumentText = sDescription;// to get visible early

        htmlDescription.Document.ExecCommand("Refresh", false, null);
        htmlDescription.BringToFront();
      }
      else
      {
        HtmlUtil.convertHtmlText2Rtf(sDescription, this.rtbxDescription);
        this.rtbxDescription.BringToFront();
      }
      // Always show the description information
      tabctrlInfo.SelectedTab = tabpageDescription;
    }

    #region - Pattern or Item accessor methods
    /// <summary>
    /// Only component shortcuts with a registry item count. Folders and an empty selection give
    /// null.
    /// </summary>
    private IPatternRegistryItem GetSelectedRegistryItem()
    {
      IPatternRegistryItem objReturn = null;
      IPatternShortcutItem item = GetSelectedShortcutItem();
      if (item != null && item.Type == PatternShortcutType.Component
        && item.RegistryItem != null)
      {
        objReturn = item.RegistryItem;
      }
      return objReturn;
    }

    /// <summary>
    /// The node tag is expected to be the shortcut item; any other tag gives null.
    /// </summary>
    private IPatternShortcutItem GetSelectedShortcutItem()
    {
      TreeNode node = trvPatterns.SelectedNode;
      if (node == null)
      {
        return null;
      }
      else{
        return node.Tag as IPatternShortcutItem;        
      }
    }
    #endregion
    #endregion

    #region - Logic related methods
    /// <summary>
    /// Only one pattern is cached. Example: selecting A, then B, then A fetches A again from the
    /// manager, because the cache then holds B. Parameters are set only when a pattern is fetched,
    /// so reselecting the cached pattern keeps its current properties.
    /// </summary>
    private IPattern GetSelectedPattern()
    {
      IPattern objReturn = null;
      IPatternRegistryItem objItem = GetSelectedRegistryItem();
      if (objItem != null)
      {
        if (objItem.UPID.Equals(m_sCurrentUPID))
        {
          objReturn = this.m_objCurrentPattern;
        }
        else
        {
          objReturn = PatternManagerAccess.Manager.GetPattern(objItem.UPID);
          m_sCurrentUPID    = objItem.UPID;
          m_objCurrentPattern = objReturn;
          SetPatternParameters(m_objCurrentPattern);
        }
      }
      return objReturn;
    }

    /// <summary>
    /// Set parameters need for apply pattern.
    /// Set container.
    /// Set class diagram if the diagram is a class, sequence or communication diagram.
    /// Set source if pattern is a link.
    /// Set target if pattern is a link.
    /// Set location.
    /// </summary>
    /// <param name="objPattern"></param>
    private void SetPatternParameters(IPattern objPattern)
    {
      // Nothing is set when there is no container. Elements are passed as unique-name IDs, not as
      // entity objects.
      if (objPattern != null && m_context.Container != null)
      {
        objPattern.GetProperties()[PatternProperty.INPUT_CONTAINER] = m_context.Container.getUniqueName().getID();
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
          Tracer.Trace(Tracer.INFO, "Container metaclass=" + m_context.Container.getPropertyValue(CoreProperty.REGISTRATION_CLASS));
        if (m_context.Diagram != null)
        {
          String sDiagramClass = m_context.Diagram.getPropertyValue(CoreProperty.REGISTRATION_CLASS);
          // The same four sequence and communication diagram classes the Context constructor
          // checks also get the diagram passed, besides class diagrams.
          if (SourceMetaclasses.IsClassDiagram(sDiagramClass)
            || "SequenceDiagram20".Equals(sDiagramClass)
            || "CommunicationDiagram20".Equals(sDiagramClass)
            || "rc:Sequence Diagram".Equals(sDiagramClass)
            || "rc:Collaboration Diagram".Equals(sDiagramClass))
          {
            objPattern.GetProperties()[PatternProperty.INPUT_CLASS_DIAGRAM]
              = m_context.Diagram.getUniqueName().getID();
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
              Tracer.Trace(Tracer.INFO, "Class diagram metaclass=" + sDiagramClass);
          }
        }
        if (m_context.Client != null)
        {
          objPattern.GetProperties()[PatternProperty.INPUT_LINKCLIENT] = 
            DereferenceEntity(m_context.Client).getUniqueName().getID();
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            Tracer.Trace(Tracer.INFO, "Client metaclass=" + m_context.Client.getPropertyValue(CoreProperty.REGISTRATION_CLASS));
        }
        if (m_context.Supplier != null)
        {
          objPattern.GetProperties()[PatternProperty.INPUT_LINKSUPPLIER] =
            DereferenceEntity(m_context.Supplier).getUniqueName().getID();
          if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            Tracer.Trace(Tracer.INFO, "Supplier metaclass=" + m_context.Supplier.getPropertyValue(CoreProperty.REGISTRATION_CLASS));
        }
        // Empty bounds mean no "$bounds" Rectangle was given, so no invocation rectangle is
        // passed.
        if (!m_context.Bounds.Equals(System.Drawing.Rectangle.Empty))
        {
          objPattern.GetProperties()[PatternProperty.INVOCATION_RECTANGLE] = m_context.Bounds;
        }
      }
    }

    /// <summary>
    /// "$out_errors" may be an ArrayList or an IList&lt;TempletError&gt;; ArrayList does not
    /// implement the generic interface, so at most one branch runs. Each entry becomes an
    /// IPatternError: ArrayList entries of other types and null list entries are skipped, and
    /// TempletErrors are wrapped in PatternError.
    /// </summary>
    private void SetErrorsInfo(IPattern objPattern, bool activateError)
    {
        m_bHasErrors = false;
        this.rtbxErrors.Clear();
        ArrayList arrErrors = objPattern.GetProperties()["$out_errors"] as ArrayList;
        IList<TempletError> errorList = objPattern.GetProperties()["$out_errors"] as IList<TempletError>;
        if (arrErrors != null)
        {
            for (int i = 0; i < arrErrors.Count; i++)
            {
                IPatternError patternError;
                if (arrErrors[i] is IPatternError)
                {
                    patternError = arrErrors[i] as IPatternError;
                }
                else if (arrErrors[i] is Elrevia.Together.DesignPatterns.Core.Templet.Engine.TempletError)
                {
                    // for floating class errors
                    patternError = new Elrevia.Together.DesignPatterns.Core.Templet.PatternError((arrErrors[i] as Elrevia.Together.DesignPatterns.Core.Templet.Engine.TempletError));
                }
                else
                    continue;
                handleError(patternError);
            }
            // The list read is cleared, so the same entries are not printed again on a later call
            // such as the one after a failed Apply.
            arrErrors.Clear();
        }
        else if (errorList != null)
        {
            for (int i = 0; i < errorList.Count; i++)
            {
                IPatternError patternError;
                if ((errorList[i] as IPatternError) != null)
                {
                    patternError = errorList[i] as IPatternError;
                }
                else if (errorList[i] == null)
                {
                    continue;
                }
                else
                {
                    // for floating class errors
                     patternError = new Elrevia.Together.DesignPatterns.Core.Templet.PatternError(errorList[i]);
                }
                handleError(patternError);
            }
            errorList.Clear();
        }
      
        // handleError always writes text, so any reported error marks the pattern as having errors
        // and keeps OK off in ControlsEnabler.
        if (this.rtbxErrors.Text.Length > 0)
        {
          if (activateError) {
            this.tabctrlInfo.SelectedTab   = this.tabpageErrors;
          }
          this.m_bHasErrors = true;
        }
    }

    /// <summary>
    /// Appends one block per error at the caret by setting SelectionFont before each SelectedText.
    /// The stage heading comes first; an unknown stage gets no heading but still the blank line.
    /// Then the message and source follow, and the detail only when it is non-empty.
    /// </summary>
    private void handleError(IPatternError objError)
    {
      Font objBoldUnderFont = new Font(rtbxErrors.Font.FontFamily,
                                       rtbxErrors.Font.Size,
                                       FontStyle.Bold|FontStyle.Underline);
      Font objBoldFont      = new Font(rtbxErrors.Font.FontFamily,
                                       rtbxErrors.Font.Size,
                                       FontStyle.Regular);
      Font objNormalFont    = new Font(rtbxErrors.Font.FontFamily,
                                       rtbxErrors.Font.Size,
                                       FontStyle.Regular);

      this.rtbxErrors.SelectionFont = objBoldUnderFont;

      if (objError.Stage == PatternErrorStage.Load)
      {
        this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_load") + " \n";
      }
      else if (objError.Stage == PatternErrorStage.Prepare)
      {
        this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_prepare") + " \n";
      }
      else if (objError.Stage == PatternErrorStage.Check)
      {
        this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_check") + " \n";
      }
      else if (objError.Stage == PatternErrorStage.Execute)
      {
        this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_execute") + " \n";
      }

      this.rtbxErrors.SelectedText = "\n";
      
      
      this.rtbxErrors.SelectionFont = objNormalFont;
      this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_message");
      
      this.rtbxErrors.SelectionFont = objBoldFont;
      this.rtbxErrors.SelectedText = "\t" + objError.Message + "\n";
      
      
      this.rtbxErrors.SelectionFont = objNormalFont;
      this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_source");
      
      
      this.rtbxErrors.SelectionFont = objBoldFont;
      this.rtbxErrors.SelectedText = "\t" + objError.Source + "\n";
      
      
      if (objError.Detail != null && objError.Detail.Length > 0)
      {
        this.rtbxErrors.SelectionFont = objNormalFont;
        this.rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_details");
        
        this.rtbxErrors.SelectionFont = objBoldFont;
        this.rtbxErrors.SelectedText = "\t" + objError.Detail + "\n";
      }
    }

    /// <summary>
    /// Only the top-level nodes are expanded; deeper folders stay as they were.
    /// </summary>
    private void ProvideReadableView()
    {
      for (int i = 0, child_cnt = trvPatterns.Nodes.Count; i < child_cnt; i++)
      {
        trvPatterns.Nodes[i].Expand();
      }
    }

    /// <summary>
    /// OK needs a pattern, a selected element, no listed errors and a passing CheckLicense. In link
    /// context, with both a container and a supplier, it also needs the container to accept at
    /// least one of the pattern's created shape types. Otherwise, when a container is set, it needs
    /// CanApply.
    /// </summary>
    private void ControlsEnabler()
    {
      IPattern objPattern = GetSelectedPattern();
      if (objPattern != null && m_context.SelectedElement != null && !this.m_bHasErrors)
      {
        EnableOk(DPResources.CheckLicense(this.m_sCurrentUPID));
        if (this.BtnOk.Enabled)
        {
          if (this.m_context.Container != null && this.m_context.Supplier != null)
          {
            // The template carries the client and supplier IDs set by SetPatternParameters as
            // Source and Destination, so canCreateChildEntity judges the actual link ends.
            Entity linkTemplate = m_context.Container.getModel().createEntityTemplate();
            linkTemplate.setPropertyValue("Source", objPattern.GetProperties()[PatternProperty.INPUT_LINKCLIENT].ToString());
            linkTemplate.setPropertyValue("Destination", objPattern.GetProperties()[PatternProperty.INPUT_LINKSUPPLIER].ToString());
            IPatternRegistryItem item = GetSelectedRegistryItem();
            // Example: "A, B" is split and trimmed into "A" and "B". OK is enabled if either can
            // be created, and a VetoException counts as no.
            String[] metaclasses = item.CreatedShapeType.Split(',');
            bool bLinkCanCreate = false;
            for (int i = 0; i < metaclasses.Length; i++)
            {
              String strMetaclass = metaclasses[i].Trim();
              try
              {
                bLinkCanCreate |= ((Container)m_context.Container).canCreateChildEntity(strMetaclass, linkTemplate);
              }
              catch (VetoException)
              {
              }
            }
            EnableOk(bLinkCanCreate);
          }
          else if (this.m_context.Container != null && !objPattern.CanApply())
          {
              EnableOk(false);
              return;
          }
        }
      }
      else
      {
        EnableOk(false);
      }
    }

    /// <summary>
    /// Opens context help through IOTAHelpServices only when the IDE provides that service;
    /// otherwise nothing happens.
    /// </summary>
    private void ShowHelp()
    {
      // Help for the added Patterns.
      IOTAHelpServices objHelpServices = (IOTAHelpServices)ElreviaIDE.GetService(typeof(IOTAHelpServices));
      if (objHelpServices != null)
      {
        objHelpServices.ShowContextHelp(15025);
      }
    }

    /// <summary>
    /// Marked handled so F1 is not passed on after the wizard's help is shown.
    /// </summary>
    protected override void OnHelpRequested(HelpEventArgs hevent)
    {
      this.ShowHelp();
      hevent.Handled = true;
    }

    private void OnHelpClicked(Object sender, EventArgs e)
    {
      this.ShowHelp();
    }

    #endregion
    #endregion

    #region --- Class logic - handlers
    /// <summary>
    /// The same three steps as the end of UpdatePatternsTree, for the newly selected node.
    /// </summary>
    private void trvPatterns_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      this.SetDescription();
      this.LoadPatternUIControl();
      this.ControlsEnabler();
    }

    /// <summary>
    /// Exceptions from the rebuild are swallowed. They are only traced when Tracer debugging is on
    /// at ERROR level.
    /// </summary>
    private void cbxPatternsRoots_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        UpdatePatternsTree();
      }
      catch (Exception exc)
      {
        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
          Tracer.Trace(Tracer.ERROR, exc);
      }
    }

    /// <summary>
    /// Only an OK close applies the pattern. If Apply is not called or returns false, errors are
    /// shown and the close is cancelled, so the user can adjust properties and retry. OK stays
    /// disabled unless Apply ran and succeeded.
    /// </summary>
    private void PatternWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this.DialogResult != DialogResult.OK)
        return;
      //
      IPattern objPattern = GetSelectedPattern();
      bool bResult = false;
      try
      {
        EnableOk((false));
        if (objPattern != null && m_context.SelectedElement != null && objPattern.CanApply()) {
          this.isDoApply = true;
          bResult = objPattern.Apply();         
        }
        if (!bResult && objPattern != null) {
          SetErrorsInfo(objPattern, true);
        }
      }
      finally
      {
        EnableOk( this.isDoApply ? bResult : false);
      }
      
      IPatternShortcutItem selected_item 
        = trvPatterns.SelectedNode != null 
        ? trvPatterns.SelectedNode.Tag as IPatternShortcutItem 
        : null;
      // The selection is remembered on every OK attempt, even one whose close is cancelled. With
      // no selected shortcut the previous id is kept.
      m_nMruShortcutId = selected_item != null
        ? selected_item.Id
        : m_nMruShortcutId;

      e.Cancel = !bResult;
    }

    /// <summary>
    /// Forwards to the node's UpdateSettings. The cast relies on every node being a
    /// PatternTreeNode, which LoadViewNodeData always creates.
    /// </summary>
    private void trvPatterns_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      ((e.Node as PatternTreeNode))	.UpdateSettings();
    }

    private void trvPatterns_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      ((e.Node as PatternTreeNode))	.UpdateSettings();
    }
    #endregion
  }
}

//(end)PatternWizard.cs
