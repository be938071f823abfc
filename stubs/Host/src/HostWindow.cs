// Stand-in for the host IDE's main window: the IDE's side of the plug-in (ITogetherHost2). It
// registers the plug-in, sets itself as its host, opens the project through the ToolsAPI
// stand-in and shows the windows the plug-in hands it (model view, class browser, diagrams,
// dockable panes) as tabs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Branetec.Studio.Modeling.Interop;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Studio.Interop;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Host
{
    public class HostWindow : Form, ITogetherHost2
    {
        private const string MODEL_VIEW = "ModelView";
        private const string CLASS_BROWSER = "ClassBrowser";

        private readonly TabControl tabs = new TabControl();
        private readonly StatusStrip status = new StatusStrip();
        private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel();
        private readonly Dictionary<string, TabPage> pages = new Dictionary<string, TabPage>(StringComparer.OrdinalIgnoreCase);
        private TogetherInterop2 interop;

        public HostWindow()
        {
            Text = "Host";
            ClientSize = new Size(900, 600);
            tabs.Dock = DockStyle.Fill;
            status.Items.Add(statusText);
            Controls.Add(tabs);
            Controls.Add(status);
        }

        public TogetherInterop2 Interop { get { return interop; } }

        /// <summary>The IDE's start order: host application, registration, the plug-in's COM object, the project.</summary>
        public void Start(string projectFile)
        {
            // Creating the host application registers the IDE's tool palette.
            IInteropHostApplication application = InteropHostApplication.HostApplication;
            ElreviaIDE.ProjectServiceProvider = (project, type) => type == typeof(IProjectParseManager) ? new ProjectParseManager() : null;

            Elrevia.Studio.Together.Register.IDERegister();
            Branetec.Studio.LBVis.IDEInitializer.IDERegister();

            interop = new TogetherInterop2();
            interop.SetHost(this);
            ShowPluginWindow(MODEL_VIEW, "Model View", delegate { return interop.GetModelView(); });
            ShowPluginWindow(CLASS_BROWSER, "Class Browser", delegate { return interop.GetClassBrowser(); });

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
        private void ShowProjects()
        {
            TreeView tree = new TreeView();
            IOTAProjectGroup group = ElreviaIDE.ModuleServices.MainProjectGroup;
            for (int i = 0; i < ElreviaIDE.ModuleServices.ModuleCount; i++)
            {
                IOTAProject project = ElreviaIDE.ModuleServices.GetModule(i) as IOTAProject;
                if (project == null)
                    continue;
                TreeNode node = tree.Nodes.Add(Path.GetFileName(project.FileName));
                for (int j = 0; j < project.ModuleCount; j++)
                    node.Nodes.Add(Path.GetFileName(project.GetModuleFileName(j)));
                node.Expand();
            }
            ShowDockable(new InteropWindow(tree, true), "Project", "Project");
            if (group == null)
                Report("No project open");
        }

        private void Report(string text)
        {
            statusText.Text = statusText.Text.Length > 0 ? statusText.Text + "; " + text : text;
        }

        #region ITogetherHost2

        public void OpenDiagram(string fileName, bool show)
        {
            IInteropWindow window = interop.GetDiagramDocument(fileName).GetInteropWindow();
            if (show && window != null)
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
            TabPage page;
            if (!pages.TryGetValue(id, out page))
            {
                page = new TabPage(caption);
                control.Control.Dock = DockStyle.Fill;
                page.Controls.Add(control.Control);
                pages[id] = page;
                tabs.TabPages.Add(page);
            }
            tabs.SelectedTab = page;
        }

        public void ActivateDockable(string id)
        {
            TabPage page;
            if (pages.TryGetValue(id, out page))
                tabs.SelectedTab = page;
        }

        public void CloseDockable(string id)
        {
            TabPage page;
            if (pages.TryGetValue(id, out page))
            {
                tabs.TabPages.Remove(page);
                pages.Remove(id);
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
            return pages.ContainsKey(CLASS_BROWSER);
        }

        public void ForceUpdateClassBrowser()
        {
            TabPage page;
            if (pages.TryGetValue(CLASS_BROWSER, out page))
                page.Refresh();
        }

        #endregion
    }
}
