/*
 * Shows a modal dialog where the user picks which audits or metrics to run, edits their parameters
 * and chooses a scope, then builds the run object for the caller. The constructor fixes the mode
 * through a resource-key prefix and fills the scope combo, keeping a parallel scopeTag list. It
 * then builds the AuditItem tree, either fresh from the analyzer registries or from a previous
 * run's model. Check changes flow from tree events into MyTreeNode and AuditItem state, guarded by
 * the antiLoop counter. On OK, closing saves settings to a per-user current set file and creates a
 * PerformQA that Runner exposes; on Cancel, closing reloads that file into the root's analyzers.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.core.misc.template;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Gate;
using Elrevia.Together.QAui.Actions;
using System.Security.Permissions;
using ldr;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.SCI;


namespace Elrevia.Together.QAui.QADialog
{
    /// <summary>
    /// Implements ILogListener so that analyzer log messages are passed to the tracer; the
    /// constructor attaches this listener only while it builds the first tree.
    /// </summary>
    [ComVisibleAttribute(true)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    
    internal class AuditsDialog : System.Windows.Forms.Form, ILogListener
    {
        private System.Windows.Forms.Panel pnl_Buttons;
        private System.Windows.Forms.Panel pnl_TreeAndProperties;
        private System.Windows.Forms.TreeView pluginTree;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Start;
        private System.Windows.Forms.Panel pnl_Properties;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Root of the audit or metric hierarchy shown in pluginTree; every tree node wraps one
        /// AuditItem from under this root, and the factories used on close and on load and save
        /// read settings from it.
        /// </summary>
        private AuditItem qaRoot;
        /// <summary>
        /// Analyzer that supplies the code inspectors whose registries build qaRoot; it is passed
        /// on to the run model when the dialog closes with OK.
        /// </summary>
        private IStaticAnalyzer analizer;
        /// <summary>
        /// Table from a previous run; when it is non-null the dialog reuses that run's model, root
        /// and scope, and the scope combo is locked.
        /// </summary>
        private Elrevia.Together.QAui.AuditView.IViewQA m_objTable;
        /// <summary>
        /// Elements the run applies to; it is replaced whenever the scope combo selection changes,
        /// and it is read again when the run model is built.
        /// </summary>
        private List<object> modelSelection;
        private ITemplateFormatter templateManager = new SimpleTemplateFormatter();
        private System.Windows.Forms.ToolTip toolTips;

        /// <summary>
        /// Display text of the chosen scope, passed to the run model as the selection name.
        /// </summary>
        private string m_sSelection;

        private string language;
        private string platform;

        /// <summary>
        /// True for audits and false for metrics; it selects the resource prefix, the current set
        /// file extension, the factory and run model types and the help context.
        /// </summary>
        private bool m_bAudit;
        private string m_sPrefix;
        private System.Windows.Forms.Panel centralPanel;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel pnl_Description2;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton btn_Load;
        private System.Windows.Forms.ToolBarButton btn_Save;
        private System.Windows.Forms.ToolBarButton separator;
        private System.Windows.Forms.ToolBarButton btn_SelectAll;
        private System.Windows.Forms.ToolBarButton btn_UnselectAll;
        private System.Windows.Forms.ToolBarButton btn_SetDefault;
        private System.Windows.Forms.Label label_Scope;
        private System.Windows.Forms.ComboBox cmbx_Scope;
        private System.Windows.Forms.Button btn_Help;
        private System.Windows.Forms.ContextMenu treeContextMenu;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ToolBarButton btn_Find;
        private System.Windows.Forms.ToolBarButton separator2;
        /// <summary>
        /// Parallel to cmbx_Scope.Items: the entry at index i is the element list for combo item i,
        /// either a List&lt;object&gt; or an ArrayList of one project entity.
        /// </summary>
        private ArrayList scopeTag;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ContextMenu dialogContextMenu;
        private System.Windows.Forms.MenuItem helpMenuItem;
        private System.Windows.Forms.WebBrowser webBrowser1;
        /// <summary>
        /// Nonzero while the tree is changed by code; the BeforeCheck and AfterCheck handlers
        /// return at once so that programmatic check changes neither get cancelled nor cascade
        /// again.
        /// </summary>
        private int antiLoop;
        /// <summary>
        /// SystemInformation.DoubleClickTime is in milliseconds and a tick is 100 ns, so
        /// multiplying by 10000 gives ticks; for example, 500 ms becomes 5,000,000 ticks.
        /// </summary>
        private long doubleClickTime = System.Windows.Forms.SystemInformation.DoubleClickTime * 10000L; // 1 tick = 100ns
        /// <summary>
        /// Tick time of the last user check change; it is zero when no check change is pending for
        /// the expand and collapse guards.
        /// </summary>
        private long clickTime;

        internal AuditsDialog(Elrevia.Together.QAui.AuditView.IViewQA table, List<object> selection, bool isAudit)
        {
            modelSelection = selection;
            m_objTable = table;
            m_bAudit = isAudit;
            // Locale setup runs before InitializeComponent so that the resources applied there and
            // the strings fetched below use the IDE's locale.
            IdeService.Instance.InitLocale();
            InitializeComponent();
            if (m_bAudit)
                m_sPrefix = "audit.";
            else
                m_sPrefix = "metric.";
            // The tooltips, title and find texts need m_sPrefix, so they are set only after the
            // prefix is chosen.
            setupToolTips();
            Text = QAResources.GetString(m_sPrefix + "qaDialog.title");
            menuItem1.Text = QAResources.GetString(m_sPrefix + "qaDialog.tree.find"); 
            btn_Find.ToolTipText = QAResources.GetString(m_sPrefix + "qaDialog.tree.find");
            // initScope runs before the branch below because the fresh branch reads
            // modelSelection, which initScope may replace with the first scope's elements.
            initScope();
            if (m_objTable == null)
            {
                // For a fresh dialog, language and platform come from the selection's project or
                // from the active document's project, and a new analyzer is loaded from the
                // registry.
                language = getProjectLanguage();
                platform = QAUtils.getPlatform(getActiveProjectName());
                analizer = (new AuditsRegistry(m_bAudit)).LoadSapient();
                analizer.Log.addLogListener(this);
                // Setting SelectedIndex raises cmbx_Scope_SelectedIndexChanged, which rebuilds
                // modelSelection from scopeTag and may already call initRoot(false).
                // initRoot(true) then builds the tree again and loads the saved current set. The
                // finally block detaches the log listener even if either step throws.
                try
                {
                    cmbx_Scope.SelectedIndex = 0;
                    m_sSelection = cmbx_Scope.Text;
                    initRoot(true);
                }
                finally
                {
                    analizer.Log.removeLogListener(this);
                }
            }
            else
            {
                // When reopened from a run table, the previous run model supplies the selection,
                // language, platform, analyzer and root, so the user edits the same AuditItem
                // tree.
                modelSelection = table.RunModel.ModelSelection;
                language = table.RunModel.Language;
                platform = table.RunModel.Platform;
                analizer = m_objTable.RunModel.Analyzer;
                qaRoot = m_objTable.RunModel.Root;
                addItems();
            }

            // Row height grows with the font. With a font height of 24.9, delta = 2 * 1.04 - 1 =
            // 1.08, giving 18 + (int)(19.44 + 0.01) = 37. With 12.45, delta is 0.04 and the result
            // stays 18. Smaller fonts make delta negative, and the clamp keeps the result at 18.
            float fontHeight = pluginTree.Font.GetHeight();
            float delta = (float) (fontHeight / 12.45 * 1.04 - 1.0);
            int minItemSize = 18 + (int) (delta*18 + 0.01);
            if (minItemSize < 18) minItemSize = 18;
            if (pluginTree.ItemHeight < minItemSize)
                pluginTree.ItemHeight = minItemSize;
        }

        /// <summary>
        /// Log messages are formatted with the template formatter and traced as errors only when
        /// debug tracing is on at error level; otherwise they are dropped.
        /// </summary>
        public void receive(IMessage message)
        {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
            {
                Tracer.Trace(Tracer.ERROR, message.getMessage(templateManager));
            }
        }

        private void setupToolTips()
        {
            string prefix = m_sPrefix + "qaDialog.tip.";

            btn_Save.ToolTipText = QAResources.GetString(prefix + "save");

            btn_Load.ToolTipText = QAResources.GetString(prefix + "load");

            btn_SelectAll.ToolTipText = QAResources.GetString(prefix + "select");

            btn_UnselectAll.ToolTipText = QAResources.GetString(prefix + "unselect");

            btn_SetDefault.ToolTipText = QAResources.GetString(prefix + "default");
        }

        /// <summary>
        /// Per-user file holding the last accepted check and parameter state; audits and metrics
        /// use separate files (.adt and .mts) in the QA application home folder.
        /// </summary>
        private string CurrentSet
        {
            get
            {
                if (m_bAudit)
                    return FolderGate.GetInstance().GetQAUserApplicationHome() + "\\current.adt";
                else
                    return FolderGate.GetInstance().GetQAUserApplicationHome() + "\\current.mts";
            }
        }

        /// <summary>
        /// Replaces the designer's placeholder combo items with real scopes. For each added item it
        /// adds the matching element list to scopeTag at the same index, which the selection
        /// handler depends on.
        /// </summary>
        private void initScope()
        {
            cmbx_Scope.Items.Clear();
            if (m_objTable == null)
            {
                scopeTag = new ArrayList();
                // With a selection, the combo gets two items: the selection itself, labelled with
                // up to six element names, and the project that contains it.
                if (modelSelection.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    string scopeName = null;
                    // Only the type of the first element decides between model names and SCI
                    // names; in the model branch, elements that are not Entity objects are skipped
                    // without adding a name.
                    if (modelSelection[0] is Elrevia.Together.OpenAPI3.Model.Elements.Element)
                    {
                        scopeName = QAResources.GetString("audit.scope.item.model");
                        
                        for (int i = 0; i < modelSelection.Count; i++)
                        {
                            Elrevia.Together.OpenAPI3.Model.Elements.Entity element = modelSelection[i] as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                            if (element != null)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(", ");
                                }
                                sb.Append(element.getPropertyValue("$name"));
                                // The check is on index 5, not on the count of names added. With
                                // eight selected entities, the names at indexes 0 to 5 are listed
                                // and then ", ..." is added; if the element at index 5 is not an
                                // Entity, the loop goes on listing names.
                                if (i == 5 && modelSelection.Count > (i + 1))
                                {
                                    sb.Append(", ...");
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                       
                        String sciProjectName = String.Empty;
                        for (int i = 0; i < modelSelection.Count; i++)
                        {
                            SciElement element = modelSelection[i] as SciElement;
                            if (element != null)
                            {
                                // The project name in the second scope item comes from the first
                                // SciElement found in the selection.
                                if (sciProjectName == String.Empty)
                                    sciProjectName = element.Project.Name;

                                sb.Append(string.Format("{0}{1}", (sb.Length > 0 ? ", " : String.Empty), element.Name));
                                if (i == 5 && modelSelection.Count > (i + 1))
                                {
                                    sb.Append(", ...");
                                    break;
                                }
                              
                            }
                        }
                      scopeName = QAResources.GetString("audit.scope.item.project", sciProjectName);
                    }
                    cmbx_Scope.Items.Add(QAResources.GetString("audit.scope.item.selection", "(" + sb.ToString() + ")"));
                    scopeTag.Add(modelSelection);
                    cmbx_Scope.Items.Add(scopeName);
                    // The project scope holds a single element; if getProject finds nothing, that
                    // element is null.
                    List<object> projectTag = new List<object>();
                    projectTag.Add(getProject());
                    scopeTag.Add(projectTag);
                }
                else
                {
                    // With no selection, the combo gets one item for each top-level model entity
                    // that is not a library import and whose language is supported. Each tag is an
                    // ArrayList, which the selection handler converts to List<object>.
                    Elrevia.Together.OpenAPI3.Model.Elements.Model model = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance();
                    if (model != null)
                    {
                        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration enm = model.childEntities();
                        while (enm.hasMoreElements())
                        {
                            Elrevia.Together.OpenAPI3.Model.Elements.Entity entity = enm.next();
                            if (entity.getPropertyValue("$libraryImport") == null && BaseQAAction.isSupportedLanguage(entity))
                            {
                                cmbx_Scope.Items.Add(QAResources.GetString("audit.scope.item.project", entity.getPropertyValue("$name")));
                                ArrayList arr = new ArrayList();
                                arr.Add(entity);
                                scopeTag.Add(arr);
                            }
                        }
                    }
                    // When no model project qualifies, the combo falls back to the active
                    // document's project, and only when that project has an SCI project.
                    if (scopeTag.Count == 0)
                    {
                        string activeDSprojectName = IdeService.Instance.GetActiveDocumentProjectName();
                        var dsProject = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.IdeGroup.GetProject(activeDSprojectName);
                        if (dsProject != null)
                        {
                            var sciProject = dsProject.GetSciProject(false);
                            if (sciProject != null)
                            {
                                cmbx_Scope.Items.Add(QAResources.GetString("audit.scope.item.project", activeDSprojectName));
                                List<object> projectTag = new List<object>();
                                projectTag.Add(sciProject);
                                scopeTag.Add(projectTag);
                            }
                        }
                    }
                }
                // modelSelection starts as the first scope's list; the `as` cast leaves it null
                // when that tag is an ArrayList, and the later selection change fills it.
                if (scopeTag.Count > 0)
                {
                    modelSelection = scopeTag[0] as List<object>;
                }
            }
            else
            {
                // Reopened from a run table, the scope is fixed to the previous run's selection
                // name. The index change still raises the handler, which does nothing while
                // m_objTable is set.
                cmbx_Scope.Items.Add(m_objTable.RunModel.SelectionName);
                cmbx_Scope.Enabled = false;
                cmbx_Scope.SelectedIndex = 0;
                m_sSelection = cmbx_Scope.Text;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from qaRoot and keeps what the user sees. It records expanded
        /// top-level nodes and the selected node by their Text, then expands and reselects nodes
        /// whose text matches. With duplicate texts, all matching top-level nodes are expanded and
        /// the last match is selected.
        /// </summary>
        private void addItems()
        {
            pluginTree.BeginUpdate();

            Hashtable stateOfItems = new Hashtable();
            for (int i = 0; i < pluginTree.Nodes.Count; i++)
            {
                if (pluginTree.Nodes[i].IsExpanded)
                    stateOfItems[pluginTree.Nodes[i].Text] = "";
            }

            string selected = null;
            if (pluginTree.SelectedNode != null)
                selected = pluginTree.SelectedNode.Text;

            pluginTree.Nodes.Clear();
            // While nodes are created with their initial check state, antiLoop suppresses the
            // check handlers so that no cascade or cancellation runs.
            antiLoop = 1;
            for (int i = 0; i < qaRoot.Count; i++)
            {
                AuditItem item = qaRoot[i];
                // Whether the product edition allows an item is decided once per top-level item
                // and is passed unchanged to its whole subtree.
                bool enabled = QAManagerAccess.Manager.isEnabledInSKU(item.Id);
                MyTreeNode node = new MyTreeNode(item, enabled);
                pluginTree.Nodes.Add(node);
                addItem(node, item, selected, enabled);
                if (stateOfItems.ContainsKey(node.Text))
                    node.Expand();
                // Selecting a top-level node comes after addItem, so a top-level match overrides
                // any selection made inside its subtree.
                if (node.Text.Equals(selected))
                {
                    pluginTree.SelectedNode = node;
                }
            }
            antiLoop = 0;
            pluginTree.EndUpdate();
            pluginTree.Select();

            // Start is enabled only when at least one shortcut item somewhere under the root is
            // enabled.
            btn_Start.Enabled = isExistSelectedItem(qaRoot);
        }

        /// <summary>
        /// Adds the children of item under node, depth first. A child of a node that is not enabled
        /// is forced unchecked. A parent becomes checked if any child is checked, and a parent that
        /// is already checked stays checked. Folder colours are set only after all children exist,
        /// so they reflect the finished subtree.
        /// </summary>
        private void addItem(MyTreeNode node, AuditItem item, string selected, bool skuEnabled)
        {
            for (int i = 0; i < item.Count; ++i)
            {
                AuditItem sub = item[i];

                // Each child refreshes its own state from its tag before its tree node is created,
                // so the node starts with the current checked state.
                sub.UpdateFromTag();

                MyTreeNode child = new MyTreeNode(sub, skuEnabled);
                node.Nodes.Add(child);
                if (!node.MyEnabled)
                {
                    child.MyChecked = false;
                }

                node.MyChecked |= child.MyChecked;
                addItem(child, sub, selected, skuEnabled);
                if (child.Text.Equals(selected))
                {
                     pluginTree.SelectedNode = child;
                }
            }
            node.setupFolderColor();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditsDialog));
            this.pnl_Buttons = new System.Windows.Forms.Panel();
            this.btn_Help = new System.Windows.Forms.Button();
            this.btn_Start = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.pnl_TreeAndProperties = new System.Windows.Forms.Panel();
            this.pnl_Properties = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pluginTree = new System.Windows.Forms.TreeView();
            this.treeContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.centralPanel = new System.Windows.Forms.Panel();
            this.pnl_Description2 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.btn_Load = new System.Windows.Forms.ToolBarButton();
            this.btn_Save = new System.Windows.Forms.ToolBarButton();
            this.separator = new System.Windows.Forms.ToolBarButton();
            this.btn_SelectAll = new System.Windows.Forms.ToolBarButton();
            this.btn_UnselectAll = new System.Windows.Forms.ToolBarButton();
            this.btn_SetDefault = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.btn_Find = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label_Scope = new System.Windows.Forms.Label();
            this.cmbx_Scope = new System.Windows.Forms.ComboBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.dialogContextMenu = new System.Windows.Forms.ContextMenu();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.pnl_Buttons.SuspendLayout();
            this.pnl_TreeAndProperties.SuspendLayout();
            this.centralPanel.SuspendLayout();
            this.pnl_Description2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.Controls.Add(this.btn_Help);
            this.pnl_Buttons.Controls.Add(this.btn_Start);
            this.pnl_Buttons.Controls.Add(this.btn_Cancel);
            resources.ApplyResources(this.pnl_Buttons, "pnl_Buttons");
            this.pnl_Buttons.Name = "pnl_Buttons";
            // 
            // btn_Help
            // 
            resources.ApplyResources(this.btn_Help, "btn_Help");
            this.btn_Help.Name = "btn_Help";
            this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
            // 
            // btn_Start
            // 
            resources.ApplyResources(this.btn_Start, "btn_Start");
            this.btn_Start.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Start.Name = "btn_Start";
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Name = "btn_Cancel";
            // 
            // pnl_TreeAndProperties
            // 
            this.pnl_TreeAndProperties.Controls.Add(this.pnl_Properties);
            this.pnl_TreeAndProperties.Controls.Add(this.splitter1);
            this.pnl_TreeAndProperties.Controls.Add(this.pluginTree);
            resources.ApplyResources(this.pnl_TreeAndProperties, "pnl_TreeAndProperties");
            this.pnl_TreeAndProperties.Name = "pnl_TreeAndProperties";
            // 
            // pnl_Properties
            // 
            resources.ApplyResources(this.pnl_Properties, "pnl_Properties");
            this.pnl_Properties.Name = "pnl_Properties";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pluginTree
            // 
            this.pluginTree.CheckBoxes = true;
            this.pluginTree.ContextMenu = this.treeContextMenu;
            resources.ApplyResources(this.pluginTree, "pluginTree");
            this.pluginTree.HideSelection = false;
            this.pluginTree.ItemHeight = 18;
            this.pluginTree.Name = "pluginTree";
            this.pluginTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.pluginTree_AfterCheck);
            this.pluginTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.pluginTree_BeforeExpand);
            this.pluginTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.pluginTree_BeforeCollapse);
            this.pluginTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.pluginTree_AfterSelect);
            this.pluginTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.pluginTree_BeforeCheck);
            // 
            // treeContextMenu
            // 
            this.treeContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                             this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // centralPanel
            // 
            resources.ApplyResources(this.centralPanel, "centralPanel");
            this.centralPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.pnl_Description2,
                                                                                       this.splitter2,
                                                                                       this.pnl_TreeAndProperties});
            this.centralPanel.Name = "centralPanel";
            // 
            // pnl_Description2
            // 
            this.pnl_Description2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.webBrowser1});
            resources.ApplyResources(this.pnl_Description2, "pnl_Description2");
            this.pnl_Description2.Name = "pnl_Description2";
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // splitter2
            // 
            this.splitter2.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.btn_Load,
                                                                                        this.btn_Save,
                                                                                        this.separator,
                                                                                        this.btn_SelectAll,
                                                                                        this.btn_UnselectAll,
                                                                                        this.btn_SetDefault,
                                                                                        this.separator2,
                                                                                        this.btn_Find});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            this.toolBar1.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // btn_Load
            // 
            resources.ApplyResources(this.btn_Load, "btn_Load");
            this.btn_Load.Name = "btn_Load";
            // 
            // btn_Save
            // 
            resources.ApplyResources(this.btn_Save, "btn_Save");
            this.btn_Save.Name = "btn_Save";
            // 
            // separator
            // 
            this.separator.Name = "separator";
            this.separator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btn_SelectAll
            // 
            resources.ApplyResources(this.btn_SelectAll, "btn_SelectAll");
            this.btn_SelectAll.Name = "btn_SelectAll";
            // 
            // btn_UnselectAll
            // 
            resources.ApplyResources(this.btn_UnselectAll, "btn_UnselectAll");
            this.btn_UnselectAll.Name = "btn_UnselectAll";
            // 
            // btn_SetDefault
            // 
            resources.ApplyResources(this.btn_SetDefault, "btn_SetDefault");
            this.btn_SetDefault.Name = "btn_SetDefault";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btn_Find
            // 
            resources.ApplyResources(this.btn_Find, "btn_Find");
            this.btn_Find.Name = "btn_Find";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            this.imageList1.Images.SetKeyName(10, "");
            // 
            // label_Scope
            // 
            resources.ApplyResources(this.label_Scope, "label_Scope");
            this.label_Scope.Name = "label_Scope";
            // 
            // cmbx_Scope
            // 
            resources.ApplyResources(this.cmbx_Scope, "cmbx_Scope");
            this.cmbx_Scope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbx_Scope.Items.AddRange(new object[] {
                                                            resources.GetString("cmbx_Scope.Items"),
                                                            resources.GetString("cmbx_Scope.Items1")});
            this.cmbx_Scope.Name = "cmbx_Scope";
            this.cmbx_Scope.SelectedIndexChanged += new System.EventHandler(this.cmbx_Scope_SelectedIndexChanged);
            // 
            // dialogContextMenu
            // 
            this.dialogContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                              this.helpMenuItem});
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Index = 0;
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            this.helpMenuItem.Click += new System.EventHandler(this.btn_Help_Click);
            // 
            // AuditsDialog
            // 
            this.AcceptButton = this.btn_Start;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btn_Cancel;
            this.ContextMenu = this.dialogContextMenu;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cmbx_Scope,
                                                                          this.label_Scope,
                                                                          this.toolBar1,
                                                                          this.centralPanel,
                                                                          this.pnl_Buttons});
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuditsDialog";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AuditsDialog_Closing);
            this.pnl_Buttons.ResumeLayout(false);
            this.pnl_TreeAndProperties.ResumeLayout(false);
            this.centralPanel.ResumeLayout(false);
            this.pnl_Description2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            ResourceLoader.load_resources(this);
        }
        #endregion

        /// <summary>
        /// Replaces the parameter panel on every selection. Items with parameters get a grid for
        /// them, and anything else gets an empty grid built from null. The description pane is
        /// updated to match. e may be null, which is treated like a node without an item; the
        /// AfterCheck handler also calls this method to refresh the panel.
        /// </summary>
        private void pluginTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            AuditItem item = null;
            if (e != null)
            {
                item = e.Node.Tag as AuditItem;
            }
            pnl_Properties.Controls.Clear();

            if (item != null && item.Parameters != null)
            {
                ParametersGrid prope = new ParametersGrid(item.Parameters, language);
                Control control = prope.UI;
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                    pnl_Properties.Controls.Add(control);
                }

                SetDescriptionText(item);
            }
            else
            {
                ParametersGrid prope = new ParametersGrid(null, language);
                Control control = prope.UI;
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                    pnl_Properties.Controls.Add(control);
                }
                SetDescriptionText(null);
            }
        }

        /// <summary>
        /// Only items whose tag is an IAnalyzerDescriptor show an explanation page, loaded from a
        /// local HTML file chosen for the current language. Every other case shows a blank page.
        /// Navigation errors are only traced.
        /// </summary>
        private void SetDescriptionText(AuditItem item)
        {
            if (item != null && item.Tag != null && item.Tag is IAnalyzerDescriptor)
            {
                string strHtmlFile = AuditView.Opener.ExplanationHtmlFile((IAnalyzerDescriptor) item.Tag, language);

                if (strHtmlFile != null)
                {
                    try
                    {
                        webBrowser1.Navigate("file://" + strHtmlFile);
                    }
                    catch (Exception e)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, e);
                        }
                    }
               }
            }
            else
            {
                try
                {
                    webBrowser1.Navigate("about:blank");
                }
                catch (Exception e)
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    {
                        Tracer.Trace(Tracer.ERROR, e);
                    }
                }
            }
            // Focus goes back to the tree so that keyboard navigation and checkbox toggling keep
            // working after the browser is updated.
            pluginTree.Select();
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Navigation is asynchronous, so focus is taken back from the browser again once the
            // page has loaded.
            pluginTree.Select();
        }

        /// <summary>
        /// If an expand or collapse arrives within the system double-click interval after a user
        /// check change, it is cancelled. clickTime is then cleared, so only the first expand or
        /// collapse after a check change is tested.
        /// </summary>
        private void pluginTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            long current = System.DateTime.Now.Ticks;
            long delta = current - clickTime;
            if (clickTime > 0)
            {
                if (delta < doubleClickTime)
                {
                    e.Cancel = true;
                }
            }
            clickTime = 0;            
        }


        private void pluginTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

            long current = System.DateTime.Now.Ticks;
            long delta = current - clickTime;
            if (clickTime > 0)
            {
                if (delta < doubleClickTime)
                {
                    e.Cancel = true;
                }
            }
            clickTime = 0;
        }

  
        /// <summary>
        /// Blocks user check changes on nodes that are not enabled. While antiLoop is set, code may
        /// change those nodes freely.
        /// </summary>
        private void pluginTree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (antiLoop > 0)
                return;

            MyTreeNode node = e.Node as MyTreeNode;
            
            if (!node.MyEnabled)
            {
                e.Cancel = true;
            }
               
        }

        /// <summary>
        /// Handles a user check change. It pushes the node's state into its audit parameter, copies
        /// the check state to the direct children, and recolours the node and its parent. It
        /// refreshes the parameter panel if the changed node is selected and recomputes whether
        /// Start is enabled. antiLoop stays raised while the children change, so their AfterCheck
        /// events return at once.
        /// </summary>
        private void pluginTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (antiLoop > 0)
                return;

            // The time is read before the tree work, and it is stored only at the end as the
            // reference for the expand and collapse guards.
            long current = System.DateTime.Now.Ticks;

            pluginTree.BeginUpdate();
            antiLoop++;
            MyTreeNode node = e.Node as MyTreeNode;
            node.setEnabledAuditParameter();

            bool myChecked = node.MyChecked;
            TreeNodeCollection nodes = node.Nodes;
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    MyTreeNode subnode = nodes[i] as MyTreeNode;
                    subnode.MyChecked = myChecked;
                    subnode.setEnabledAuditParameter();
                }
            }
            node.setupFolderColor();
            MyTreeNode parentNode = node.Parent as MyTreeNode;
            if (parentNode != null)
                parentNode.setupFolderColor();
            antiLoop--;
            pluginTree.EndUpdate();

            if (e.Node.Equals(pluginTree.SelectedNode))
            {
                pluginTree_AfterSelect(sender, e);
            }
            btn_Start.Enabled = isExistSelectedItem(qaRoot);
            
            clickTime = current;
        }

        /// <summary>
        /// Recursive search: a shortcut item answers with its own Enabled flag, and any other item
        /// is true if any descendant is. A root with no children gives false.
        /// </summary>
        private bool isExistSelectedItem(AuditItem item)
        {
            if (item.Type == AuditItemType.Shortcut)
                return item.Enabled;
            for (int i = 0; i < item.Count; i++)
            {
                if (isExistSelectedItem(item[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds qaRoot from the code inspectors' registries. One inspector gives a root with a
        /// null first argument. Two or more use only the first two registries and pass the current
        /// qaRoot as the first argument. With none, qaRoot stays as it was. When current is true,
        /// the saved current set is loaded into the new root, and load errors go to the IDE output.
        /// </summary>
        private void initRoot(bool current)
        {
            ICodeInspectorDescriptor[] cis = analizer.getCodeInspectors();
            if (cis.Length == 1)
            {
                IAnalyzerRegistry[] registries = new IAnalyzerRegistry[] { cis[0].Registry };
                qaRoot = new AuditItem(null, registries, language, platform);
            }
            else if (cis.Length > 1)
            {
                IAnalyzerRegistry[] registries = new IAnalyzerRegistry[] { cis[0].Registry, cis[1].Registry };
                qaRoot = new AuditItem(qaRoot, registries, language, platform);
            }
            if (current)
            {
                string fileSet = CurrentSet;
                if (File.Exists(fileSet))
                {
                    try
                    {
                        XMLConfigStorage.loadSettings(new FileInfo(fileSet), new AuditView.FactoryQAModel(qaRoot, false).getAnalizers());
                    }
                    catch (Exception e)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, e);
                        }
                        IdeCoreAccess.IdeOutput.Add(QAResources.GetString(m_sPrefix + "load.set.error", fileSet, e.Message));
                    }
                }
            }
            // The tree is rebuilt in every case, including when no inspectors were found.
            addItems();
        }

        /// <summary>
        /// Finds the SCI project for the first selected element. A model entity is walked up to its
        /// Project ancestor unless it is one already; an SCI element gives its project; an SCI
        /// project is returned as is. Anything else, or an empty selection, gives null.
        /// </summary>
        private SciProject getProject()
        {
            if (modelSelection != null && modelSelection.Count > 0)
            {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity element = modelSelection[0] as Elrevia.Together.OpenAPI3.Model.Elements.Entity;
                if (element != null)
                {
                    if (!"Project".Equals(element.getUniqueName().getMetaclass()))
                    {
                        element = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(element, "Project", true);
                    }
                    return Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciProject(element);
                }
                else
                {
                    SciElement sciElement = modelSelection[0] as SciElement;
                    if (sciElement != null)
                    {
                        return sciElement.Project;
                    }
                    else
                    {
                        SciProject sciProject = modelSelection[0] as SciProject;
                        if (sciProject != null)
                        {
                            return sciProject;
                        }
                    }
                }
            }
            return null;
        }

       
        protected string getActiveProjectName()
        {
            return IdeService.Instance.GetActiveDocumentProjectName();
        }

        /// <summary>
        /// Language of the first selected element, tried in order as an SCI object, an SCI project
        /// and then a model element's $language property; null for an empty selection or other
        /// types.
        /// </summary>
        protected string getLanguageForSelection()
        {
            if (modelSelection != null && modelSelection.Count > 0)
            {
                SciObject sciObject = modelSelection[0] as SciObject;
                if (sciObject != null)
                {
                    return sciObject.Language;
                }
                else
                {
                    SciProject sciProject = modelSelection[0] as SciProject;
                    if (sciProject != null)
                    {
                        return sciProject.Language;
                    }
                    else
                    {
                        Elrevia.Together.OpenAPI3.Model.Elements.Element element = modelSelection[0] as Elrevia.Together.OpenAPI3.Model.Elements.Element;
                        if (element != null)
                        {
                            return element.getPropertyValue("$language");
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the selection's SCI project first and falls back to the project of the active
        /// document; null when neither is found.
        /// </summary>
        protected string getProjectLanguage()
        {
            SciProject sciProject = getProject();
            if (sciProject != null)
            {
                return sciProject.Language;
            }
            else
            {
                var prj = Elrevia.Together.OpenAPI3.IDECore.Project.ProjectManagerAccess.Instance.IdeGroup.GetProject(getActiveProjectName());
                if (prj != null)
                {
                    return prj.Language;
                }
            }
            return null;
        }

        /// <summary>
        /// On Cancel, the saved current set is reloaded into the root's analyzers so that changes
        /// made in this dialog do not stay. On OK, the dialog checks that something is selected,
        /// saves the current set and builds the runner. Any other result closes the dialog without
        /// a runner.
        /// </summary>
        private void AuditsDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string fileSet = CurrentSet;
            if (this.DialogResult == DialogResult.Cancel && File.Exists(fileSet))
            {
                try
                {
                    XMLConfigStorage.loadSettings(new FileInfo(fileSet), new AuditView.FactoryQAModel(qaRoot, false).getAnalizers());
                }
                catch (Exception ex)
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    {
                        Tracer.Trace(Tracer.ERROR, ex);
                    }
                    IdeCoreAccess.IdeOutput.Add(QAResources.GetString(m_sPrefix + "load.set.error", fileSet, ex.Message));
                }

            }

            // Closing is allowed by default; only the empty-selection check below keeps the dialog
            // open.
            e.Cancel = false;
            if (this.DialogResult != DialogResult.OK)
                return;

            AuditView.FactoryQAModel factory = null;
            if (m_bAudit)
            {
                factory = new AuditView.FactoryAuditModel(qaRoot, true);
            }
            else
            {
                factory = new AuditView.FactoryMetricModel(qaRoot, true);
            }
            // When the factory finds no analyzers to run, a message is shown and closing is
            // cancelled, so the user can select items and press Start again.
            if (factory.getAnalizers().Length==0)
            {
                string message = QAResources.GetString(m_sPrefix + "run.message.start");
                string _caption = QAResources.GetString("audit.run.message.confirm");
                MessageBox.Show(this, message, _caption , MessageBoxButtons.OK, MessageBoxIcon.Question);
                e.Cancel = true;
                return;
            }
            // A failure to save the current set is reported to the IDE output, but the run is
            // still prepared.
            try
            {
                XMLConfigStorage.saveSettings(new FileInfo(fileSet), new AuditView.FactoryQAModel(qaRoot, false).getAnalizers());
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
                IdeCoreAccess.IdeOutput.Add(QAResources.GetString(m_sPrefix + "save.set.error", fileSet, ex.Message));
            }

            // The factory's listener receives the run's log output; the run model type follows the
            // audit or metric mode and carries the scope name, elements, language and platform.
            ILogListener log = factory.Listener;
            Elrevia.Together.QAui.AuditView.CommonRunModel runModel;
            if (m_bAudit)
            {
                runModel = new Elrevia.Together.QAui.AuditView.AuditRunModel(analizer, log, qaRoot, modelSelection, m_sSelection, language, platform);
            }
            else
            {
                runModel = new Elrevia.Together.QAui.MetricView.MetricRunModel(analizer, log, qaRoot, modelSelection, m_sSelection, language, platform);
            }
            runner = new PerformQA(runModel, factory, m_objTable, m_bAudit);
        }

        /// <summary>
        /// Null unless the dialog closed with OK and the selection check passed.
        /// </summary>
        internal PerformQA Runner
        {
            get { return runner; }
        }

        private PerformQA runner;

        /// <summary>
        /// One handler serves every toolbar button, matched by reference; it is wired to both
        /// ButtonClick and ButtonDropDown.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if ((btn_Load).Equals(e.Button))
            {
                btn_Load_Click();
            }
            else if ((btn_Save).Equals(e.Button))
            {
                btn_Save_Click();
            }
            else if ((btn_SelectAll).Equals(e.Button))
            {
                btn_SelectAll_Click();
            }
            else if ((btn_UnselectAll).Equals(e.Button))
            {
                btn_UnselectAll_Click();
            }
            else if ((btn_SetDefault).Equals(e.Button))
            {
                btn_SetDefault_Click();
            }
            else if ((btn_Find).Equals(e.Button))
            {
                menuItem1_Click(sender, e);
            }
        }

        /// <summary>
        /// Only active for a fresh dialog. It takes the scope's element list from the scopeTag
        /// entry at the same index and copies ArrayList tags into a new List&lt;object&gt;. The
        /// tree is rebuilt without loading the current set only when the selection's language
        /// differs from the current one. Exceptions are traced and otherwise ignored.
        /// </summary>
        private void cmbx_Scope_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_objTable == null)
                {
                    m_sSelection = cmbx_Scope.Text;
                    modelSelection = scopeTag[cmbx_Scope.SelectedIndex] as List<object>;
                    if (modelSelection == null && scopeTag[cmbx_Scope.SelectedIndex] is ArrayList)
                    {
                        modelSelection = new List<object>();
                        foreach (var item in (scopeTag[cmbx_Scope.SelectedIndex] as ArrayList).ToArray())
                        {
                            modelSelection.Add(item);
                        }

                    }
                    string newLanguage = getLanguageForSelection();
                    if (!newLanguage.Equals(language) && analizer != null)
                    {
                        if (newLanguage != null)
                            language = newLanguage;
                        initRoot(false);
                    }
                    else
                    {
                        pluginTree.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Loads a saved settings file into the analyzers under qaRoot and then rebuilds the tree
        /// to show them. The filter string comes from resources, and FilterIndex is one-based, so 3
        /// picks its third filter. Errors go to the IDE output.
        /// </summary>
        void btn_Load_Click()
        {
            using (OpenFileDialog open = new OpenFileDialog())
            {
                open.CheckFileExists = true;
                open.RestoreDirectory = true;
                open.Filter = QAResources.GetString(m_sPrefix + "set.extension");
                open.FilterIndex = 3;
                open.Title = QAResources.GetString(m_sPrefix + "load.set.title");
                if (open.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        XMLConfigStorage.loadSettings(new FileInfo(open.FileName), new AuditView.FactoryQAModel(qaRoot, false).getAnalizers());
                        addItems();
                    }
                    catch (Exception ex)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, ex);
                        }
                        IdeCoreAccess.IdeOutput.Add(QAResources.GetString(m_sPrefix + "load.set.error", open.FileName, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Deletes an existing file of the chosen name before writing, so the saved settings
        /// replace it and are not merged into it. Save errors go to the IDE output, and focus
        /// returns to the tree in every case.
        /// </summary>
        void btn_Save_Click()
        {
            using (SaveFileDialog save = new SaveFileDialog())
            {
                save.CheckFileExists = false;
                save.RestoreDirectory = true;
                save.Filter = QAResources.GetString(m_sPrefix + "set.extension");
                save.FilterIndex = 3;
                save.Title = QAResources.GetString(m_sPrefix + "save.set.title");
                if (save.ShowDialog(this) == DialogResult.OK)
                {
                    if (File.Exists(save.FileName))
                    {
                        File.Delete(save.FileName);
                    }
                    try
                    {
                        XMLConfigStorage.saveSettings(new FileInfo(save.FileName), new AuditView.FactoryQAModel(qaRoot, false).getAnalizers());
                    }
                    catch (Exception ex)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, ex);
                        }
                        IdeCoreAccess.IdeOutput.Add(QAResources.GetString(m_sPrefix + "save.set.error", save.FileName, ex.Message));
                    }
                }
                pluginTree.Select();
            }
        }

        /// <summary>
        /// Sets the check state of the top-level nodes only and then recolours them.
        /// </summary>
        void btn_SelectAll_Click()
        {

            for (int i = 0; i < pluginTree.Nodes.Count; i++)
            {
                MyTreeNode node = pluginTree.Nodes[i] as MyTreeNode;
                node.MyChecked = true;
                node.setupFolderColor();
            }
            pluginTree.Select();
        }

        void btn_UnselectAll_Click()
        {
            for (int i = 0; i < pluginTree.Nodes.Count; i++)
            {
                MyTreeNode node = pluginTree.Nodes[i] as MyTreeNode;
                node.MyChecked = false;
                node.setupFolderColor();
            }
            pluginTree.Select();
        }

        /// <summary>
        /// Rebuilds the tree from the registries without loading the current set file, so items
        /// show the registry defaults; the selected node, kept by text, is scrolled into view.
        /// </summary>
        void btn_SetDefault_Click()
        {
            initRoot(false);
            if (pluginTree.SelectedNode != null)
                pluginTree.SelectedNode.EnsureVisible();
        }

        /// <summary>
        /// Opens IDE context help through the help service, with different context ids for audits
        /// and metrics; nothing happens if the service is unavailable.
        /// </summary>
        void ShowHelp()
        {
            Elrevia.Studio.ToolsAPI.IOTAHelpServices helpServices = Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAHelpServices)) as Elrevia.Studio.ToolsAPI.IOTAHelpServices;
            if (helpServices != null)
            {
                if (m_bAudit)
                {
                    helpServices.ShowContextHelp(15002);
                }
                else
                {
                    helpServices.ShowContextHelp(15003);
                }
            }
            
        }

        /// <summary>
        /// F1 opens the same context help, and marking the event handled stops the default help
        /// handling.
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

        /// <summary>
        /// Opens the find dialog modally over the plugin tree with the mode prefix for its texts,
        /// and disposes it afterwards; errors are only traced.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                using (FindID fid = new FindID(this.pluginTree, m_sPrefix))
                {
                    fid.ShowDialog(this);
                } 
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }
    }
}
