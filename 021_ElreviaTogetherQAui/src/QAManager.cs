using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.QA;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Utils;

using Elrevia.Together.QAui.Core;
using Elrevia.Together.QAui.QADialog;
using Elrevia.Together.QAui.AuditView;

namespace Elrevia.Together.QAui {
    /// <summary>
    /// Summary description for QAManager.
    /// </summary>
    internal class QAManager : TogetherPlugin, INotificationListener {
        /// <summary>
        /// Passed to MemoryUtils.CollectUnusedMemory after each dialog run; false keeps GC details
        /// out of the output.
        /// </summary>
        private const bool SHOW_GC_INFO = false;
        private PerformQA runner;

        #region Implements TogetherModule

        /// <summary>
        /// Order matters: the module's extensions are loaded and the shared manager is published
        /// before listeners are registered, so notifications never see a null
        /// QAManagerAccess.Manager.
        /// </summary>
        public override void OnPreload() {
            QAuiModule module = new QAuiModule();
            module.OnPreload();
            QAManagerAccess.Manager = this;
            RegisterListeners();
            
            base.OnPreload();
        }
        public override void OnLoad() {
            //not really needed but...
            if (Loaded)
                return;
            Loaded = true;
        }
        public override void OnUnload()
        {
            base.OnUnload();
        }
        #endregion

        #region Implements INotificationListener
        /// <summary>
        /// Only PROJECT_ACCESS events are handled. Opening any project removes all audit panes, and
        /// closing one removes just the panes whose project is gone.
        /// </summary>
        public void Notify(NotificationEventArgs Args) {
            if (Args.Category == EVENT_CATEGORY.PROJECT_ACCESS) {
                switch((SUPPORT_EVENTS)Args.Message) {
                    case SUPPORT_EVENTS.PROJECT_CLOSED:
                        checkProjects();
                        break;
                    case SUPPORT_EVENTS.PROJECT_OPENED:
                        removeAll();
                        break;
                    default:
                        //do nothin
                        break;
                }
             }
        }
        #endregion

        /// <summary>
        /// Removes audit panes whose project is no longer open, matching by project name. With no
        /// supported projects open, every pane is removed.
        /// </summary>
        private void checkProjects() {
            if (IdeCoreAccess.ProjectManager.SupportedGroup.ProjectCount > 0) {
                //Hashtable of project name vs. project
                Hashtable projects = new Hashtable();
                //Load projects into a hashtable for easy lookup
                IIdeProjectEnumerator projEnum = IdeCoreAccess.ProjectManager.SupportedGroup.ProjectEnumerator;
                while(projEnum.MoveNext()) {
                    IIdeProject project = projEnum.CurrentProject;
                    projects[project.Name] = project;
                }

                //Array of all audit views
                System.Collections.ArrayList audits = new System.Collections.ArrayList();
                //Load all audit views
                for (int i = 0; i < MessagePaneManager.Instance.GetSize(QAManagerAccess.Manager.AuditType); i++) {
                    audits.Add(MessagePaneManager.Instance.GetPane(QAManagerAccess.Manager.AuditType, i));
                }

                if (audits.Count > 0) {
                    for(int i = 0; i < audits.Count; i++) {
                        AuditTable table = audits[i] as AuditTable;
                        if (table != null) {
                            AuditViewTable view = table.Content as AuditViewTable;
                            if (view != null) {
                                //Get current project name
                                string projectName = view.RunModel.Project.ProjectName;
                                //If project of current message pane is closed, remove message pane
                                if (!projects.ContainsKey(projectName))
                                    MessagePaneManager.Instance.RemovePane(table, QAManagerAccess.Manager.AuditType);
                            }
                        }
                    }
                }
            } 
            else {
                //if no supported projects are open, reomve all audit panes
                removeAll();
            }
        }

        /// <summary>
        /// Removes every audit pane. Metric panes are left alone.
        /// </summary>
        private void removeAll() {
            //Array of all message panes
            System.Collections.ArrayList audits = new System.Collections.ArrayList();
            //Load array with all audit views
            for (int i = 0; i < MessagePaneManager.Instance.GetSize(QAManagerAccess.Manager.AuditType); i++) {
                    audits.Add(MessagePaneManager.Instance.GetPane(QAManagerAccess.Manager.AuditType, i));
            }

            if (audits.Count > 0) {
                for (int i = 0; i < audits.Count; i++) {
                    IMessagePane pane = audits[i] as IMessagePane;
                    if (pane != null) {
                        MessagePaneManager.Instance.RemovePane(pane, QAManagerAccess.Manager.AuditType);
                    }
                }
            }
        }

        #region public Methods provided by the manager

        /// <summary>
        /// Provides unique Identifier/path to plugin
        /// </summary>
        public string Id {
            get { return this.GetType().FullName; }
        }

        /// <summary>
        /// Register listeners for certain events to be handled by this class
        /// </summary>
        private void RegisterListeners() {
            NotificationDispatcher.Instance.SubscribeToCategory(
                EVENT_CATEGORY.PROJECT_ACCESS, this);
        }

        /// <summary>
        /// Shows the audit options dialog box and/or performs the audit.
        /// </summary>
        /// <param name="selection">It could retreive a list of selected elements,
        ///     if the audit is performed from the pop-up menu context.
        ///     Maybe a selection list is not useful in the future. Then just call it
        ///     with a null list.
        /// </param>
        /// <param name="isAudit">True, if the QA Processes is an Audit</param>
        public void RunQADialog(List<object> selection, bool isAudit) {
            // Unlike the other overloads, this one rethrows, so a caller also gets the "already in
            // progress" failure.
            try {
                if (isQAinProgress) 
                    throw new Exception("QA already in progress.");

                /* Performing the application instealled in the QADialog by
                 * the user. It can be an EventGraph or an Assurance Tool.
                 */ 
                PerformQA theRunner = null;
                using (AuditsDialog dialog = new AuditsDialog(null, selection, isAudit)) {
                    dialog.ShowDialog(
                        Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.MainIDEWindow
                    );
                    // Runner is read after the dialog closes but inside using, before Dispose. It
                    // may be null when the user cancels, and RunQA then does nothing.
                    theRunner = dialog.Runner;
                }
                RunQA(theRunner);
                MemoryUtils.CollectUnusedMemory( SHOW_GC_INFO );
            }
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    Tracer.Trace(Tracer.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Shows the audit options dialog for sel  
        /// </summary>
        /// <param name="table"></param>
        internal void RunQADialog(AuditViewTable table) {
            try {
                if (isQAinProgress) 
                    throw new Exception("QA already in progress.");

                PerformQA theRunner = null;
                using (AuditsDialog dialog = new AuditsDialog(table, null, true)) {
                    dialog.ShowDialog(
                        Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.MainIDEWindow
                    );
                    theRunner = dialog.Runner;
                }
                RunQA(theRunner);
                MemoryUtils.CollectUnusedMemory( SHOW_GC_INFO );
            }
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    Tracer.Trace(Tracer.ERROR, ex);
            }
        }

        /// <summary>
        /// True only while RunQA or LoadQA is executing; the finally blocks always reset runner,
        /// even on failure.
        /// </summary>
        internal bool isQAinProgress {
            get { return runner != null; }
        }

        /// <summary>
        /// Shows the audit options dialog for Refresh
        /// </summary>
        /// <param name="table"></param>
        internal void RunQADialog(Elrevia.Together.QAui.MetricView.MetricViewTable table) {
            try {
                if (isQAinProgress) 
                    throw new Exception("QA already in progress.");

                PerformQA theRunner = null;
                using (AuditsDialog dialog = new AuditsDialog(table, null, false)) {
                    dialog.ShowDialog(
                        Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.MainIDEWindow
                        );
                    theRunner = dialog.Runner;
                }
                RunQA(theRunner);
                MemoryUtils.CollectUnusedMemory( SHOW_GC_INFO );
            }
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    Tracer.Trace(Tracer.ERROR, ex);
            }
        }

        /// <summary>
        /// Initiates actual audit process.
        /// </summary>
        internal void RunQA(PerformQA work) {
            // A null work is treated as cancel; it is not an error.
            if (work == null) {
                return; //do nothing
            }
            try {
                if (isQAinProgress) 
                    throw new Exception("QA already in progress.");

                //Actually perform the audit.
                runner = work;
                try {
                    runner.Run();
                } finally {
                    // Cleared in finally so that a failed run does not leave the manager locked
                    // for good.
                    runner = null;
                }
            } 
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    Tracer.Trace(Tracer.ERROR, ex);
            }
        }

        /// <summary>
        /// Loads the stored audit.
        /// </summary>
        internal void LoadQA(PerformQA work) {
            if (work == null) {
                return; //do nothing
            }
            try {
                if (isQAinProgress) 
                    throw new Exception("QA already in progress.");

                //Actually perform the audit.
                runner = work;
                try {
                    runner.Load();
                } finally {
                    runner = null;
                }
            } 
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                    Tracer.Trace(Tracer.ERROR, ex);
            }
        }

        /// <summary>
        /// Created lazily on first use with the localized pane name, then reused so pane lookups
        /// compare against the same instance.
        /// </summary>
        internal AuditPaneType AuditType {
            get {
                if (m_objAuditType == null) 
                    m_objAuditType = new AuditPaneType(QAResources.GetString( "audit.pane.name"));
                return m_objAuditType;
            }
        }

        internal MetricPaneType MetricType {
            get {
                if (m_objMetricType == null)
                    m_objMetricType = new MetricPaneType(QAResources.GetString( "metric.pane.name"));
                return m_objMetricType;
            }
        }

        /// <summary>
        /// With the FULLQA feature, every id is allowed. Without it, only "BASIC" and "BL" are
        /// allowed, and a null id returns false.
        /// </summary>
        internal bool isEnabledInSKU(string id) {
            if (Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.CheckFeature("FULLQA")) 
                return true;
            
            //String id not in the always weighted list
            switch (id) {
                case "BASIC":
                case "BL":
                    return true;                    
            }
            return false;
        }
        #endregion

        #region private members for metric and audit panes
        private AuditPaneType m_objAuditType;
        private MetricPaneType m_objMetricType;
        #endregion
    }

    internal class QAManagerAccess {
        /// <summary>
        /// Set only once: later assignments are ignored, so the first QAManager to preload stays
        /// the shared instance.
        /// </summary>
        static QAManager m_objInstance;

        private QAManagerAccess() {}

        public static QAManager Manager {
            set { if (m_objInstance==null) m_objInstance = value; }
                get { return m_objInstance; }
        }
    }
}
