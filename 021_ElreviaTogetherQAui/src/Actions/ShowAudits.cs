/*
 * Reloads a saved QA report for the selected code and shows it, without running a new audit. The
 * report path is the folder that FolderGate gives for the first selected element, plus
 * "report.xml". The command is offered only when that file exists. PostApply builds a load model
 * from the audit registry, the selection and the first element's language, and passes it with the
 * path to the QA manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.QADialog;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.QAui.Gate;
using System.IO;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.License;

namespace Elrevia.Together.QAui.Actions
{
    class ShowAudits : BaseQAAction
    {
        internal ShowAudits()
        {
            ActionInitializer initializer = this.CreateInitializer();
            this.Initialize(initializer);
        }

        private ActionInitializer CreateInitializer()
        {
            ActionInitializer initializer = new ActionInitializer();

            // Same group as the audit and metrics commands, but no icon is set, and the subject
            // list leaves out modules and association classes.
            ActionUIDescriptor uid = new ActionUIDescriptor("$qa_dialog", 36);
            uid.SetUIResourceText(ActionUIResource.DISPLAY_LABEL, QAResources.GetString("dcm_text_load_audit"));
            uid.SetUIResourceText(ActionUIResource.DESCRIPTION, QAResources.GetString("action_description_load_audit"));

            initializer.UIDescriptor = uid;
            initializer.Id = "$qa_load_audit";

            initializer.Kind = ActionKind.FUNCTIONAL;
            initializer.UseAreas.Add(ActionUseArea.IDE);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
            initializer.UseAreas.Add(ActionUseArea.STRUCTURE);

            initializer.Diagrams.Add("Class Diagram");
            initializer.Diagrams.Add("Package Diagram");
            initializer.Subjects.Add("Class Diagram");
            initializer.Subjects.Add("Package Diagram");
            initializer.Subjects.Add("Project");
            initializer.Subjects.Add("rc:Delegate");
            initializer.Subjects.Add("rc:Enum");
            initializer.Subjects.Add("rc:Struct");
            initializer.Subjects.Add("rc:Class");
            initializer.Subjects.Add("rc:Interface");
            initializer.Subjects.Add("rc:Namespace");
            return initializer;
        }

        /// <summary>
        /// No work here; PostApply does it.
        /// </summary>
        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            // Returns silently while a QA run is in progress, so a load never overlaps it.
            if (QAManagerAccess.Manager.isQAinProgress)
            {
                return;
            }

            try
            {
                // Refreshes the code model before the selection is read, as the audit command
                // does.
                SciModelAccess.Model.FireChangeEvent();
                List<Object> selection = this.GetSelection2(context, false);
                if (selection.Count > 0)
                {
                    // Takes the audits from the registry, the full selection and the first
                    // element's language; the other arguments are null.
                    AuditLoadModel model = new AuditLoadModel(
                        new AuditsRegistry(true).LoadSapient(), 
                        null,
                        null, selection, null, getLanguage(selection[0]), null);

                    // The report found for the first selected element is loaded for the whole
                    // selection.
                    QAManagerAccess.Manager.LoadQA(new PerformQA(model, getAuditResultPath(selection[0]), true));
                }
            }
            catch (Exception e)
            {
                // Failures are traced only when debug tracing at error level is on; the user sees
                // no message.
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) { Tracer.Trace(Tracer.ERROR, e); }
            }
        }

        /// <summary>
        /// Checks only the first element found, so the command shows exactly when that element's
        /// report file exists on disk.
        /// </summary>
        public override bool IsApplicable(IActionContext context)
        {
            if (QAManagerAccess.Manager.isQAinProgress)
            {
                return false;
            }

            List<Object> selection = this.GetSelection2(context, true);
            return (selection.Count > 0 && this.getAuditResultPath(selection[0]) != null);
        }

        /// <summary>
        /// Adds the audit license feature to the test in IsApplicable; the in-progress check is not
        /// repeated here.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            List<Object> selection = this.GetSelection2(context, true);
            return LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.qa.audit") &&
                    selection.Count > 0 && this.getAuditResultPath(selection[0]) != null;
        }

        /// <summary>
        /// Returns null when the folder is null, does not exist or holds no "report.xml". For
        /// example, a folder "C:\qa\Proj" gives "C:\qa\Proj\report.xml", joined with a backslash.
        /// </summary>
        private string getAuditResultPath(Object reference)
        {
            String xmlFolder = Elrevia.Together.QAui.Gate.FolderGate.GetInstance().getQAFolder(reference);
            if (xmlFolder != null && Directory.Exists(xmlFolder) && File.Exists(xmlFolder + @"\report.xml"))
            {
                return xmlFolder + @"\report.xml";
            }
            return null;
        }
    }
}
