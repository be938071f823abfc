// Stand-in for the host IDE's main window: the IDE's side of the plug-in (ITogetherHost2). It
// registers the plug-in, sets itself as its host, opens the project through the ToolsAPI
// stand-in and shows the windows the plug-in hands it (model view, class browser, diagrams,
// dockable panes) as tabs. Its menu bar is built from the main menu service (the IDE's items and
// those the plug-in adds), its Refactor menu also lists the refactorings the plug-in registers, the
// project tree's context menu comes from the project manager menu services, a unit opens in an
// editor tab on the ToolsAPI stand-in's buffer, and the object inspector is a property grid. It tells
// the plug-in which tab the user activates, as the IDE does. While a diagram is active, its tool palette (a
// plain list at the right) shows the tools the plug-in adds; the picked tool is the palette's selected tool.
// Edit > Undo / Redo act on the model view or the diagram showing; when the window is activated again, files
// changed on disk are read again; when idle, the editor tab's text goes to its buffer and the plug-in's Update
// runs (ITogetherInterop2.Update), as the IDE calls it; the IDE's refactoring engine (RefactoringEngine) is served
// to the plug-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Branetec.Studio.Modeling.Interop;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Studio.Interop;
using Elrevia.Studio.Interop.StandIn;
using Elrevia.Studio.Refactoring;
using Elrevia.Studio.Together.Document;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.ToolsAPI.StandIn;
using Elrevia.Together.InternalAPI.License;
using MenuItem = Elrevia.Studio.ToolsAPI.StandIn.MenuItem;

namespace Elrevia.Studio.Host
{
    public class HostWindow : Form, ITogetherHost2
    {
        private const string MODEL_VIEW = "ModelView";
        private const string CLASS_BROWSER = "ClassBrowser";
        private const string PROJECT = "Project";
        private const string INSPECTOR = "ObjectInspector";
        private const string REFACTOR_MENU = "RefactorMenu";

        private readonly MenuStrip menuBar = new MenuStrip();
        private readonly TabControl tabs = new TabControl();
        private readonly Panel side = new Panel();
        private readonly Splitter sideSplitter = new Splitter();
        private readonly StatusStrip status = new StatusStrip();
        private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel();
        private readonly Dictionary<string, TabPage> pages = new Dictionary<string, TabPage>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, TextBox> editors = new Dictionary<string, TextBox>(StringComparer.OrdinalIgnoreCase);
        // The text each editor tab and its buffer last held alike (at idle time).
        private readonly Dictionary<string, string> inStep = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, IBDSDiagramDocument> diagrams = new Dictionary<string, IBDSDiagramDocument>(StringComparer.OrdinalIgnoreCase);
        private readonly TreeView projectTree = new TreeView();
        private readonly ContextMenuStrip projectMenu = new ContextMenuStrip();
        private readonly ContextMenuStrip editorMenu = new ContextMenuStrip();
        private readonly RefactoringRegistrar registrar = new RefactoringRegistrar();
        private readonly ObjectInspector inspector = new ObjectInspector();
        private readonly ListBox palette = new ListBox();
        private readonly Splitter paletteSplitter = new Splitter();
        private TogetherInterop2 interop;
        private TabPage activePage;

        public HostWindow()
        {
            Text = "Host";
            ClientSize = new Size(900, 600);
            tabs.Dock = DockStyle.Fill;
            tabs.SelectedIndexChanged += delegate { TabActivated(); };
            status.Items.Add(statusText);
            // The class browser docks beside the editor, as in the IDE, so it stays visible while a unit is edited.
            side.Dock = sideSplitter.Dock = DockStyle.Left;
            side.Width = 260;
            side.Visible = sideSplitter.Visible = false;
            // The tool palette docks at the right, as in the IDE; it lists the tools the plug-in adds while a diagram is active.
            palette.Dock = paletteSplitter.Dock = DockStyle.Right;
            palette.Width = 200;
            palette.IntegralHeight = false;
            palette.Visible = paletteSplitter.Visible = false;
            palette.SelectedIndexChanged += delegate { PickTool(); };
            palette.DoubleClick += delegate { UseTool(); };
            Controls.Add(tabs);
            Controls.Add(paletteSplitter);
            Controls.Add(palette);
            Controls.Add(sideSplitter);
            Controls.Add(side);
            Controls.Add(status);
            Controls.Add(menuBar);
            MainMenuStrip = menuBar;
            projectTree.ContextMenuStrip = projectMenu;
            projectTree.NodeMouseClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { projectTree.SelectedNode = e.Node; };
            projectTree.AfterSelect += delegate { SelectionChanged(); };
            projectTree.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { OpenEditor(e.Node.Tag as string); };
            projectMenu.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e) { FillProjectMenu(); e.Cancel = projectMenu.Items.Count == 0; };
            editorMenu.Opening += delegate { FillEditorMenu(); };
        }

        public TogetherInterop2 Interop { get { return interop; } }

        /// <summary>The project tree: a node per project (its Tag the IOTAProject) and per file (its Tag the path).</summary>
        public TreeView ProjectTree { get { return projectTree; } }

        /// <summary>The object inspector: shows what the plug-in hands IOTADotNetObjectInspectorService.</summary>
        public PropertyGrid Inspector { get { return inspector.Grid; } }

        public TabControl Tabs { get { return tabs; } }

        private static MainMenuService MainMenu
        {
            get { return (MainMenuService)ElreviaIDE.GetService(typeof(IOTAMainMenuService)); }
        }

        /// <summary>The IDE's start order: host application, registration, the plug-in's COM object, the project.</summary>
        public void Start(string projectFile)
        {
            // Creating the host application registers the IDE's tool palette.
            User32.Register();
            Gdi32.Register();
            IInteropHostApplication application = InteropHostApplication.HostApplication;
            ElreviaIDE.ProjectServiceProvider = (project, type) => type == typeof(IProjectParseManager) ? new ProjectParseManager { SearchPath = new[] { Path.GetDirectoryName(Path.GetFullPath(project.FileName)) }, CurrentText = CurrentText } : null;
            ElreviaIDE.AddService(typeof(IRefactoringRegistrar), registrar);
            ElreviaIDE.AddService(typeof(IRefactoringEngine), new RefactoringEngine());
            ElreviaIDE.AddService(typeof(IOTADotNetObjectInspectorService), inspector);

            Elrevia.Studio.Together.Register.IDERegister();
            Branetec.Studio.LBVis.IDEInitializer.IDERegister();

            interop = new TogetherInterop2();
            interop.SetHost(this);
            // The IDE lets the plug-in synchronize its model whenever it is idle.
            Application.Idle += OnIdle;
            Disposed += delegate { Application.Idle -= OnIdle; };
            // Shown once the plug-in's call is done, so the caret and block it sets after showing the file show too.
            ((ModuleServices)ElreviaIDE.ModuleServices).FileShown += delegate(string file) { if (IsHandleCreated) BeginInvoke((Action<string>)ShowInEditor, file); else ShowInEditor(file); };
            Tools.Changed += delegate { FillPalette(); };
            ToolState.SelectedToolChanged += delegate { ShowPickedTool(); };
            WireIdeItems();
            BuildMenuBar();
            ShowPluginWindow(MODEL_VIEW, "Model View", delegate { return interop.GetModelView(); });
            ShowPluginWindow(CLASS_BROWSER, "Class Browser", delegate { return interop.GetClassBrowser(); });
            ShowDockable(new InteropWindow(inspector.Grid, true), "Object Inspector", INSPECTOR);

            if (projectFile != null)
            {
                IOTAModule module = ElreviaIDE.ModuleServices.OpenModule(projectFile);
                Text = "Host - " + Path.GetFileName(module.FileName);
            }

            ShowProjects();
        }

        /// <summary>A window the plug-in hands out, in its tab; a window it can't give is named in the status line.</summary>
        private void ShowPluginWindow(string id, string caption, Func<IInteropWindow> get)
        {
            try
            {
                IInteropWindow window = get();
                if (window != null && window.Control != null)
                    ShowDockable(window, caption, id);
                else
                    Report(caption + ": not available");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(caption + ": " + e);
                Report(caption + ": " + e.Message);
            }
        }

        /// <summary>The open projects and their files, as the ToolsAPI stand-in sees them.</summary>
        public void ShowProjects()
        {
            projectTree.Nodes.Clear();
            IOTAProjectGroup group = ElreviaIDE.ModuleServices.MainProjectGroup;
            for (int i = 0; i < ElreviaIDE.ModuleServices.ModuleCount; i++)
            {
                IOTAProject project = ElreviaIDE.ModuleServices.GetModule(i) as IOTAProject;
                if (project == null)
                    continue;
                TreeNode node = projectTree.Nodes.Add(Path.GetFileName(project.FileName));
                node.Tag = project;
                for (int j = 0; j < project.ModuleCount; j++)
                    node.Nodes.Add(Path.GetFileName(project.GetModuleFileName(j))).Tag = project.GetModuleFileName(j);
                node.Expand();
            }
            ShowDockable(new InteropWindow(projectTree, true), "Project", PROJECT);
            if (group == null)
                Report("No project open");
        }

        private void Report(string text)
        {
            // The plug-in answers null where it has nothing to say (an import the user cancelled).
            if (text == null)
                return;
            statusText.Text = statusText.Text.Length > 0 ? statusText.Text + "; " + text : text;
        }

        #region Menus

        /// <summary>The IDE's own items (the stand-in's main menu holds them) do the IDE's part through ITogetherInterop2.</summary>
        private void WireIdeItems()
        {
            Wire("FileOpenItem", OpenFile, null);
            Wire("FileSaveItem", Save, null);
            Wire("FileSaveAllItem", SaveAll, null);
            Wire("FileImportMDLItem", delegate { Report(interop.RunMDLImport()); }, HasActiveProject);
            Wire("FileImportMDXItem", delegate { Report(interop.RunMDXImport()); }, HasActiveProject);
            Wire("EditUndoItem", delegate { Undo(true); }, delegate { return CanUndo(true); }, false);
            Wire("EditRedoItem", delegate { Undo(false); }, delegate { return CanUndo(false); }, false);
            Wire("EditFormatSourceItem", delegate { InEditor(interop.FormatSource); }, interop.IsFormatSourceVisible);
            Wire("SearchExploreClassItem", delegate { InEditor(interop.ExploreClass); }, interop.IsExploreClassVisible);
            Wire("ViewModelViewItem", ForceShowModelView, delegate { return interop.GetModelView() != null; });
            Wire("ViewSynchronizeModelViewItem", interop.SynchronizeModelView, interop.IsSynchronizeModelViewVisible);
            // Offered only where modelling is licensed, as the plug-in's own menus ask.
            Wire("ProjectAddModelingSupportItem", AddModelingSupport, delegate
            {
                IOTAProject project = ElreviaIDE.ModuleServices.ActiveProject;
                return project != null && LicenseManagerAccess.LicenseManager.IsModelingEnabled()
                    && !interop.IsModelingEnabled(Path.GetFileNameWithoutExtension(project.FileName));
            });
            Wire("ToolsOptionsItem", ShowOptions, null);
        }

        /// <summary>File > Open: a diagram file opens in its diagram view, a project as the project, any other file in an editor.</summary>
        private void OpenFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                string file = dialog.FileName;
                if (interop.IsDiagramFile(file))
                    OpenDiagram(file, true);
                else if (ElreviaIDE.ModuleServices.OpenModule(file) is IOTAProject)
                    ShowProjects();
                else
                    OpenEditor(file);
            }
        }

        /// <summary>File > Save: the file of the tab showing is written: a diagram by its document, as the IDE's is, a unit by its module.</summary>
        private void Save()
        {
            string id = tabs.SelectedTab != null ? (string)tabs.SelectedTab.Tag : null;
            IBDSDiagramDocument document;
            if (id != null && diagrams.TryGetValue(id, out document))
                document.Save();
            else if (id != null && editors.ContainsKey(id))
                ElreviaIDE.ModuleServices.FindModule(id).Save(false, false);
        }

        /// <summary>File > Save All: every open module (units, projects, the project group) is written.</summary>
        private static void SaveAll()
        {
            IOTAModuleServices modules = ElreviaIDE.ModuleServices;
            for (int i = 0; i < modules.ModuleCount; i++)
                modules.GetModule(i).Save(false, false);
        }

        private static bool HasActiveProject()
        {
            return ElreviaIDE.ModuleServices.ActiveProject != null;
        }

        private void Wire(string name, Action execute, Func<bool> visible)
        {
            Wire(name, execute, visible, true);
        }

        /// <summary>An IDE item: a click executes it; visible says when it is offered (hidden: else it is hidden, not only disabled).</summary>
        private void Wire(string name, Action execute, Func<bool> visible, bool hidden)
        {
            MenuItem item = (MenuItem)MainMenu.GetMenuItem(name);
            item.Executed += delegate { Run(execute); };
            if (visible != null)
                item.Updated += delegate
                {
                    try
                    {
                        item.Enabled = visible();
                        item.Visible = item.Enabled || !hidden;
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(name + ": " + e);
                        item.Enabled = false;
                        item.Visible = !hidden;
                    }
                };
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                Report(e.Message);
            }
        }

        /// <summary>Edit > Undo / Redo act on the active window, as the IDE's do: the model view's undo, or the diagram's document's.</summary>
        private bool CanUndo(bool undo)
        {
            string id = tabs.SelectedTab != null ? (string)tabs.SelectedTab.Tag : null;
            IBDSDiagramDocument document;
            if (id == MODEL_VIEW)
                return interop.ModelViewService != null && (undo ? interop.ModelViewService.CanUndo() : interop.ModelViewService.CanRedo());
            if (id != null && diagrams.TryGetValue(id, out document))
                return undo ? document.CanUndo() : document.CanRedo();
            return false;
        }

        private void Undo(bool undo)
        {
            if (!CanUndo(undo))
                return;
            string id = (string)tabs.SelectedTab.Tag;
            IBDSDiagramDocument document;
            if (id == MODEL_VIEW && undo)
                interop.ModelViewService.Undo(1);
            else if (id == MODEL_VIEW)
                interop.ModelViewService.Redo(1);
            else if (diagrams.TryGetValue(id, out document) && undo)
                document.Undo();
            else if (document != null)
                document.Redo();
        }

        private void AddModelingSupport()
        {
            IOTAProject project = ElreviaIDE.ModuleServices.ActiveProject;
            if (project != null && !interop.AddModelingSupport(Path.GetFileNameWithoutExtension(project.FileName)))
                Report("No modeling support added");
        }

        /// <summary>The menu bar: a menu for each top-level item of the main menu service, filled when it opens.</summary>
        private void BuildMenuBar()
        {
            menuBar.Items.Clear();
            foreach (MenuItem menu in MainMenu.Items)
            {
                MenuItem source = menu;
                ToolStripMenuItem top = new ToolStripMenuItem(menu.Caption);
                top.Name = menu.Name;
                top.Tag = menu;
                top.DropDownOpening += delegate { Fill(top, source); };
                Fill(top, source);
                menuBar.Items.Add(top);
            }
        }

        /// <summary>The children of an item as it shows them: each is updated first (Update), a click executes it.</summary>
        private void Fill(ToolStripMenuItem target, MenuItem source)
        {
            target.DropDownItems.Clear();
            foreach (MenuItem child in source.Children)
                target.DropDownItems.Add(ItemFor(child));
            if (source.Name == REFACTOR_MENU)
                AddRefactorings(target);
        }

        private ToolStripItem ItemFor(MenuItem item)
        {
            if (item.Caption == "-")
                return new ToolStripSeparator();
            ToolStripMenuItem result = new ToolStripMenuItem(item.Caption);
            result.Name = item.Name;
            result.Tag = item;
            result.ToolTipText = item.Hint;
            Run(item.Update);
            result.Visible = item.Visible;
            result.Enabled = item.Enabled;
            if (item.Children.Count > 0)
                Fill(result, item);
            else
                result.Click += delegate { Run(delegate { InEditor(item.Execute); }); };
            return result;
        }

        /// <summary>The refactorings registered for the active project's personality, as the IDE lists them.</summary>
        private void AddRefactorings(ToolStripMenuItem target)
        {
            IOTAProject project = ElreviaIDE.ModuleServices.ActiveProject;
            IList<IRefactoringItem> items = registrar.GetItems(project != null ? project.Personality : OTAIDEPersonalities.sDelphiPersonality);
            target.DropDownItems.Add(new ToolStripSeparator());
            foreach (IRefactoringItem item in items)
            {
                IRefactoringItem refactoring = item;
                Run(refactoring.Update);
                // An item the plug-in has no caption for (no action behind it) is not listed.
                if (refactoring.Caption == null)
                    continue;
                ToolStripMenuItem result = new ToolStripMenuItem(refactoring.Caption ?? refactoring.Kind);
                result.Name = refactoring.Kind;
                result.Tag = refactoring;
                result.Enabled = refactoring.Enabled;
                result.Click += delegate { Run(delegate { InEditor(refactoring.Invoke); }); };
                target.DropDownItems.Add(result);
            }
        }

        /// <summary>The context menu of the selected project tree node: a project's items come from its notifiers; a file opens.</summary>
        private void FillProjectMenu()
        {
            projectMenu.Items.Clear();
            TreeNode node = projectTree.SelectedNode;
            if (node == null)
                return;
            string file = node.Tag as string;
            if (file != null)
            {
                projectMenu.Items.Add("&Open", null, delegate { OpenEditor(file); });
                return;
            }
            ProjectManagerMenuServices services = (ProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
            IList<IOTAMenuItem> items = null;
            Run(delegate { items = services.GetMenuItems(OTAContainerTypes.sProjectContainer); });
            if (items != null)
                foreach (IOTAMenuItem item in items)
                    projectMenu.Items.Add(ItemFor((MenuItem)item));
        }

        /// <summary>A project selected in the tree is the project manager's selection.</summary>
        private void SelectionChanged()
        {
            TreeNode node = projectTree.SelectedNode;
            IOTAProject project = node == null ? null : (node.Tag as IOTAProject ?? (node.Parent != null ? node.Parent.Tag as IOTAProject : null));
            ((ModuleServices)ElreviaIDE.ModuleServices).CurrentSelectionProject = project;
        }

        #endregion

        #region Editor

        /// <summary>Opens a file in an editor tab on its editor buffer (a program's .dpr its project's, else the first editor of the module it opens as); the file becomes the current module.</summary>
        public void OpenEditor(string fileName)
        {
            if (fileName == null)
                return;
            SourceEditor editor = ((ModuleServices)ElreviaIDE.ModuleServices).Buffer(fileName);
            TextBox box;
            if (!editors.TryGetValue(editor.FileName, out box))
            {
                box = new TextBox();
                box.Multiline = true;
                box.ScrollBars = ScrollBars.Both;
                box.WordWrap = false;
                box.Font = new Font(FontFamily.GenericMonospace, 9);
                box.Text = editor.Text;
                box.Tag = editor;
                box.ContextMenuStrip = editorMenu;
                box.KeyDown += EditorKeyDown;
                editors[editor.FileName] = box;
            }
            ShowDockable(new InteropWindow(box, true), Path.GetFileName(editor.FileName), editor.FileName);
        }

        /// <summary>A file's text as the IDE has it now, which its Delphi parser binds a used unit to: its editor buffer, else the file.</summary>
        private static string CurrentText(string fileName)
        {
            SourceEditor editor = ((ModuleServices)ElreviaIDE.ModuleServices).FindEditor(fileName);
            return editor != null ? editor.Text : File.ReadAllText(fileName, Encoding.UTF8);
        }

        /// <summary>A source file the plug-in brings to the front shows in its editor tab, the caret at the edit view's cursor.</summary>
        private void ShowInEditor(string fileName)
        {
            if (interop.IsDiagramFile(fileName))
                return;
            OpenEditor(fileName);
            TextBox box = ActiveEditor;
            if (box == null)
                return;
            SourceEditor editor = (SourceEditor)box.Tag;
            IOTAEditView view = editor.GetEditView(0);
            OTAEditPos cursor = view.CursorPos;
            box.SelectionStart = TabIndex(editor, cursor);
            box.SelectionLength = 0;
            // A block marked up to the cursor (the plug-in's SelectElement) shows as the selection.
            IOTAEditBlock block = view.Block;
            if (block.IsValid && block.EndingRow == cursor.Line && block.EndingColumn == cursor.Col)
            {
                int start = TabIndex(editor, new OTAEditPos((short)block.StartingColumn, block.StartingRow));
                box.Select(start, box.SelectionStart - start);
            }
        }

        /// <summary>The IDE's bookmark keys: Ctrl+Shift+digit toggles that bookmark at the caret, Ctrl+digit moves the caret to it.</summary>
        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control || e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                return;
            TextBox box = (TextBox)sender;
            IOTAEditView view = ((SourceEditor)box.Tag).GetEditView(0);
            int index = e.KeyCode - Keys.D0, caret = box.SelectionStart;
            OTACharPos mark = view.GetBookmarkPos(index);
            if (e.Shift)
            {
                InEditor(delegate { view.BookmarkToggle(index); });
                box.SelectionStart = caret;
            }
            else if (mark.Line > 0)
            {
                OTAEditPos at = new OTAEditPos();
                view.ConvertPos(false, ref at, ref mark);
                view.CursorPos = at;
                view.MoveViewToCursor();
            }
            e.SuppressKeyPress = true;
        }

        /// <summary>The editor tab showing, if any.</summary>
        private TextBox ActiveEditor
        {
            get
            {
                TextBox box;
                return tabs.SelectedTab != null && editors.TryGetValue((string)tabs.SelectedTab.Tag, out box) ? box : null;
            }
        }

        /// <summary>An editor command: the tab's text, selection and cursor go to the buffer first, then the buffer comes back.</summary>
        private void InEditor(Action command)
        {
            TextBox box = ActiveEditor;
            if (box == null)
            {
                command();
                return;
            }
            SourceEditor editor = (SourceEditor)box.Tag;
            ToBuffer(box);
            IOTAEditView view = editor.GetEditView(0);
            OTAEditPos at = EditPos(editor, box.SelectionStart);
            view.CursorPos = at;
            view.Block.BeginBlock();
            view.CursorPos = EditPos(editor, box.SelectionStart + box.SelectionLength);
            view.Block.EndBlock();
            view.CursorPos = at;
            editor.Show();
            command();
            box.Text = editor.Text;
        }

        /// <summary>The tab's character index of an edit position; the view's linear positions count the buffer's UTF-8 bytes.</summary>
        private static int TabIndex(SourceEditor editor, OTAEditPos pos)
        {
            IOTAEditView view = editor.GetEditView(0);
            OTACharPos at = new OTACharPos();
            view.ConvertPos(true, ref pos, ref at);
            return Encoding.UTF8.GetCharCount(Encoding.UTF8.GetBytes(editor.Text), 0, view.CharPosToPos(at));
        }

        /// <summary>The edit position of a character index of the tab.</summary>
        private static OTAEditPos EditPos(SourceEditor editor, int index)
        {
            IOTAEditView view = editor.GetEditView(0);
            OTACharPos at = view.PosToCharPos(Encoding.UTF8.GetByteCount(editor.Text.Substring(0, Math.Min(index, editor.Text.Length))));
            OTAEditPos pos = new OTAEditPos();
            view.ConvertPos(false, ref pos, ref at);
            return pos;
        }

        private void FillEditorMenu()
        {
            editorMenu.Items.Clear();
            foreach (string name in new string[] { "EditFormatSourceItem", "SearchExploreClassItem", "ViewSynchronizeModelViewItem" })
                editorMenu.Items.Add(ItemFor((MenuItem)MainMenu.GetMenuItem(name)));
        }

        #endregion

        #region Activation

        /// <summary>Tells the plug-in which tab the user left and which one he selected, as the IDE does.</summary>
        private void TabActivated()
        {
            TabPage page = tabs.SelectedTab;
            if (page == activePage)
                return;
            TabPage left = activePage;
            activePage = page;
            if (left != null)
                Run(delegate { Deactivated((string)left.Tag); });
            if (page != null)
                Run(delegate { Activated((string)page.Tag); });
        }

        private void Activated(string id)
        {
            if (id == MODEL_VIEW)
                interop.NotifyModelViewActivated();
            else if (interop.IsDiagramFile(id))
            {
                MakeCurrent(id);
                ToolState.SetPaletteState(interop.GetPaletteStateName(), true);
                interop.NotifyDiagramActivated(id);
                FillPalette();
            }
            else if (editors.ContainsKey(id))
            {
                // The buffer may have changed while the tab was left (a refactoring, a formatting).
                TextBox box = editors[id];
                string text = ((SourceEditor)box.Tag).Text;
                if (box.Text != text)
                    box.Text = text;
                MakeCurrent(id);
            }
        }

        private void Deactivated(string id)
        {
            if (id == MODEL_VIEW)
                interop.NotifyModelViewDeactivated();
            else if (interop.IsDiagramFile(id))
            {
                ToolState.SetPaletteState(interop.GetPaletteStateName(), false);
                interop.NotifyDiagramDeactivated(id);
                FillPalette();
            }
            else if (editors.ContainsKey(id))
            {
                // What the user typed goes to the buffer when he leaves the tab.
                ToBuffer(editors[id]);
            }
        }

        /// <summary>Back in the host's window, the open files changed on disk meanwhile are read again, as the IDE does (their modules tell their listeners).</summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (interop == null)
                return;
            // What the user typed in the editor tab is the buffer's first, so the question below knows of it.
            TextBox box = ActiveEditor;
            if (box != null)
                ToBuffer(box);
            Run(delegate
            {
                foreach (string file in ((ModuleServices)ElreviaIDE.ModuleServices).ReloadChangedFiles(AskReload))
                    if (editors.TryGetValue(file, out box))
                        box.Text = ((SourceEditor)box.Tag).Text;
            });
        }

        /// <summary>
        /// The IDE's idle time: its editor buffer holds what was typed (the tab's text goes to it; a buffer the plug-in
        /// wrote meanwhile comes to the tab instead), then the plug-in's Update follows the changed files.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            TextBox box = ActiveEditor;
            if (box != null)
            {
                SourceEditor editor = (SourceEditor)box.Tag;
                string last;
                if (inStep.TryGetValue(editor.FileName, out last) && last == editor.Text)
                    ToBuffer(box);
                else if (box.Text != editor.Text)
                    box.Text = editor.Text;
                inStep[editor.FileName] = editor.Text;
            }
            Run(interop.Update);
        }

        /// <summary>What the user typed in the editor tab goes to its buffer.</summary>
        private static void ToBuffer(TextBox box)
        {
            SourceEditor editor = (SourceEditor)box.Tag;
            if (box.Text != editor.Text)
                editor.SetText(box.Text);
        }

        private bool AskReload(string fileName)
        {
            return MessageBox.Show(this, fileName + " has changed on disk. Reload it and lose your changes?", "Host", MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>The file of the tab is the current module (opened as a module when it exists on disk).</summary>
        private static void MakeCurrent(string fileName)
        {
            IOTAModule module = ElreviaIDE.ModuleServices.FindModule(fileName);
            if (module == null && File.Exists(fileName))
                module = ElreviaIDE.ModuleServices.OpenModule(fileName);
            if (module != null)
                module.ShowFileName(fileName);
        }

        #endregion

        #region Tool palette

        private static ElreviaPaletteServices Tools
        {
            get { return (ElreviaPaletteServices)ElreviaIDE.GetService(typeof(IElreviaPaletteServices)); }
        }

        private static PaletteServices ToolState
        {
            get { return (PaletteServices)ElreviaIDE.GetService(typeof(IOTAPaletteServices)); }
        }

        /// <summary>A line of the palette: a tool the plug-in added (null: the pointer).</summary>
        private class PaletteEntry
        {
            public readonly IElreviaToolItem Tool;

            public PaletteEntry(IElreviaToolItem tool)
            {
                Tool = tool;
            }

            public override string ToString()
            {
                return Tool == null ? "Pointer" : Tool.Category + ": " + Tool.Name;
            }
        }

        /// <summary>The palette lists the pointer and the tools that are visible now (their own Visible decides).</summary>
        public ListBox Palette { get { return palette; } }

        private void FillPalette()
        {
            List<PaletteEntry> entries = new List<PaletteEntry>();
            foreach (IElreviaToolItem tool in Tools.Items)
            {
                bool visible = false;
                Run(delegate { visible = tool.Visible; });
                if (visible)
                    entries.Add(new PaletteEntry(tool));
            }
            palette.BeginUpdate();
            palette.Items.Clear();
            if (entries.Count > 0)
                palette.Items.Add(new PaletteEntry(null));
            foreach (PaletteEntry entry in entries)
                palette.Items.Add(entry);
            palette.EndUpdate();
            palette.Visible = paletteSplitter.Visible = entries.Count > 0;
            ShowPickedTool();
        }

        /// <summary>Picking a line selects its tool in the IDE's palette; the diagram reads it on its next click.</summary>
        private void PickTool()
        {
            PaletteEntry entry = palette.SelectedItem as PaletteEntry;
            if (entry != null)
                ToolState.SelectedTool = entry.Tool;
        }

        /// <summary>A double click runs the tool on the active diagram.</summary>
        private void UseTool()
        {
            PaletteEntry entry = palette.SelectedItem as PaletteEntry;
            if (entry != null && entry.Tool != null)
                Run(entry.Tool.Execute);
        }

        /// <summary>The line of the selected tool is selected (the pointer once the plug-in has reset the tool).</summary>
        private void ShowPickedTool()
        {
            for (int i = 0; i < palette.Items.Count; i++)
            {
                if (((PaletteEntry)palette.Items[i]).Tool == ToolState.SelectedTool)
                {
                    if (palette.SelectedIndex != i)
                        palette.SelectedIndex = i;
                    return;
                }
            }
        }

        #endregion

        #region Options

        /// <summary>Tools > Options: the plug-in's pages (TogetherOptionInterop), each in a tab of a dialog; OK saves them.</summary>
        private void ShowOptions()
        {
            TogetherOptionInterop options = new TogetherOptionInterop();
            using (Form dialog = new Form())
            {
                dialog.Text = "Options";
                dialog.ClientSize = new Size(640, 480);
                TabControl sheets = new TabControl();
                sheets.Dock = DockStyle.Fill;
                for (int i = 1; i <= options.GetCount(); i++)
                {
                    TabPage sheet = new TabPage(options.GetArea(i) + " - " + options.GetCaption(i));
                    try
                    {
                        Control control = options.GetInteropWindow(i).Control;
                        control.Dock = DockStyle.Fill;
                        sheet.Controls.Add(control);
                    }
                    catch (Exception e)
                    {
                        // A page that can't be made is named in the status line; the others are shown.
                        Console.Error.WriteLine(sheet.Text + ": " + e);
                        Report(sheet.Text + ": " + e.Message);
                        continue;
                    }
                    sheets.TabPages.Add(sheet);
                }
                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.Dock = DockStyle.Bottom;
                buttons.FlowDirection = FlowDirection.RightToLeft;
                buttons.AutoSize = true;
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dialog.Controls.Add(sheets);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    options.Save();
            }
        }

        #endregion

        #region ITogetherHost2

        public void OpenDiagram(string fileName, bool show)
        {
            IBDSDiagramDocument document = interop.GetDiagramDocument(fileName);
            IInteropWindow window = document != null ? document.GetInteropWindow() : null;
            if (window == null)
            {
                Report(Path.GetFileName(fileName) + ": no diagram");
                return;
            }
            // The diagram's document is kept for its view, as the IDE's is: Edit > Undo / Redo run on it.
            diagrams[fileName] = document;
            // Its tab shows the diagram file's module, as the IDE's does: closing the module (032's CloseDiagram) closes the tab.
            if (show && !pages.ContainsKey(fileName) && File.Exists(fileName))
                ElreviaIDE.ModuleServices.OpenModule(fileName).Closed += delegate { CloseDockable(fileName); };
            if (show)
                ShowDockable(window, Path.GetFileName(fileName), fileName);
        }

        void ITogetherHost2.Activate()
        {
            Activate();
        }

        public void ForceShowModelView()
        {
            if (!pages.ContainsKey(MODEL_VIEW))
                ShowPluginWindow(MODEL_VIEW, "Model View", delegate { return interop.GetModelView(); });
            ActivateDockable(MODEL_VIEW);
        }

        public void DiagramDocumentModified(string fileName)
        {
            TabPage page;
            if (pages.TryGetValue(fileName, out page) && !page.Text.EndsWith("*"))
                page.Text += "*";
        }

        public void ShowDockable(IInteropWindow control, string caption, string id)
        {
            if (id == CLASS_BROWSER)
            {
                control.Control.Dock = DockStyle.Fill;
                side.Controls.Clear();
                side.Controls.Add(control.Control);
                side.Visible = sideSplitter.Visible = true;
                return;
            }
            TabPage page;
            if (!pages.TryGetValue(id, out page))
            {
                page = new TabPage(caption);
                page.Tag = id;
                control.Control.Dock = DockStyle.Fill;
                page.Controls.Add(control.Control);
                pages[id] = page;
                tabs.TabPages.Add(page);
            }
            tabs.SelectedTab = page;
            TabActivated();
        }

        public void ActivateDockable(string id)
        {
            if (id == CLASS_BROWSER && side.Controls.Count > 0)
                side.Visible = sideSplitter.Visible = true;
            TabPage page;
            if (pages.TryGetValue(id, out page))
            {
                tabs.SelectedTab = page;
                TabActivated();
            }
        }

        public void CloseDockable(string id)
        {
            if (id == CLASS_BROWSER)
                side.Visible = sideSplitter.Visible = false;
            TabPage page;
            if (pages.TryGetValue(id, out page))
            {
                tabs.TabPages.Remove(page);
                pages.Remove(id);
                editors.Remove(id);
                diagrams.Remove(id);
                TabActivated();
            }
        }

        public void ShowURL(string url)
        {
            Report(url);
        }

        public bool IsModelViewActive()
        {
            TabPage page;
            return pages.TryGetValue(MODEL_VIEW, out page) && tabs.SelectedTab == page;
        }

        public bool IsClassBrowserVisible()
        {
            return side.Visible && side.Controls.Count > 0;
        }

        public void ForceUpdateClassBrowser()
        {
            side.Refresh();
        }

        #endregion

        /// <summary>The IDE's object inspector: a property grid showing the objects the plug-in selects.</summary>
        private class ObjectInspector : IOTADotNetObjectInspectorService
        {
            public readonly PropertyGrid Grid = new PropertyGrid();

            public void SelectObjects(object[] objects)
            {
                Grid.SelectedObjects = objects ?? new object[0];
            }

            public object[] SelectedObjects { get { return Grid.SelectedObjects; } }
        }
    }
}
