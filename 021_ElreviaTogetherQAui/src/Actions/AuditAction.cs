/*
 * Registers one of two QA commands, audit or metrics, chosen by the flag passed to the
 * constructor, and runs the QA dialog on the current selection. The flag sets the label,
 * description, icon and id, while the use areas, diagrams and subjects are the same for both.
 * IsApplicable and CanApply offer the command only when no QA run is in progress, the language is
 * supported, the license feature is allowed, and there is a selection or a project. PostApply then
 * refreshes the code model and hands the selection and the flag to the QA manager.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.QAui.QADialog;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.UI;
using Elrevia.Together.QAui.Gate;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.InternalAPI.License;
using System.Windows.Forms;

namespace Elrevia.Together.QAui.Actions
{
    class AuditAction : BaseQAAction
    {

        /// <summary>
        /// True for the audit command and false for the metrics command. It is set once in the
        /// constructor, read when the initializer is built, and passed to RunQADialog by PostApply.
        /// </summary>
        bool m_bAudit;

        internal AuditAction(bool isAudit)
        {
            this.m_bAudit = isAudit;
            // The flag must be stored before CreateInitializer runs, because that method reads it
            // to choose the id, texts and icon.
            ActionInitializer initializer = this.CreateInitializer();
            this.Initialize(initializer);
        }

        private ActionInitializer CreateInitializer()
        {
            ActionInitializer initializer = new ActionInitializer();

            ActionUIDescriptor uid = null;
            // Both branches put the command in the "$qa_dialog" group. They differ only in the
            // number passed with the group, the resource keys, the icon name and the id.
            if (m_bAudit)
            {
                uid = new ActionUIDescriptor("$qa_dialog", 35);
                uid.SetUIResourceText(ActionUIResource.DISPLAY_LABEL, QAResources.GetString("dcm_text_qa_audit"));
                uid.SetUIResourceText(ActionUIResource.DESCRIPTION, QAResources.GetString("action_description_qa_audit"));
            	uid.SetUIResourceImage(ActionUIResource.SMALL_ICON_IMAGE, "audit_bitmap", ResProvider);
                initializer.UIDescriptor = uid;
                initializer.Id = "$qa_audit";
            }
            else
            {
                uid = new ActionUIDescriptor("$qa_dialog", 37);
                uid.SetUIResourceText(ActionUIResource.DISPLAY_LABEL, QAResources.GetString("dcm_text_qa_metric"));
                uid.SetUIResourceText(ActionUIResource.DESCRIPTION, QAResources.GetString("action_description_qa_metric"));
            	uid.SetUIResourceImage(ActionUIResource.SMALL_ICON_IMAGE, "metric_bitmap", ResProvider);
                initializer.UIDescriptor = uid;
                initializer.Id = "$qa_metric";
            }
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
            initializer.Subjects.Add("rc:Module");
            initializer.Subjects.Add("rc:AssociationClass");
            initializer.Subjects.Add("rc:Interface");
            initializer.Subjects.Add("rc:Namespace");

            return initializer;
        }

        /// <summary>
        /// Does nothing and reports success; the work happens in PostApply.
        /// </summary>
        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {
            try
            {
                // Asks each IDE project for its code project and fires a model change event before
                // the selection is read, so GetSelection2 sees current code elements.
                this.trySCIPlugins();
                SciModelAccess.Model.FireChangeEvent();

                // Only the code editor checks the active project's language here, because other
                // selections are already filtered by language inside GetSelection2. A null project
                // counts as unsupported, so with no active project the message is shown.
                if (context.UseArea == ActionUseArea.IDE)
                {
                    if (!isSupportedLanguage(this.getActiveProject()))
                    {
                        MessageBox.Show(QAResources.GetString("language_not_supported"));
                        return;
                    }
                }
                List<Object> selection = this.GetSelection2(context, false);
                // The dialog still opens with an empty selection when a supported non-library
                // project exists or an editor project is active.
                if (selection.Count > 0 || this.IsAvaliableProject() || this.IsProjectOpen())
                {
                    QAManagerAccess.Manager.RunQADialog(selection, this.m_bAudit);
                }
                else
                {
                    // Shown when there is no selection, no supported project and no active editor
                    // project.
                    MessageBox.Show(QAResources.GetString("empty_context"));
                }
            }
            catch (Exception)
            {
                // Any exception in the sequence is reported with the same empty-context message as
                // the else branch.
                MessageBox.Show(QAResources.GetString("empty_context"));
            }
        }

        /// <summary>
        /// A running QA hides both variants. In the editor, only the active document's language
        /// decides. In diagrams, the base check must also pass. After that, library subjects are
        /// refused, and the command shows when one element is found or a supported project exists.
        /// </summary>
        public override bool IsApplicable(IActionContext context)
        {
            if (QAManagerAccess.Manager.isQAinProgress)
            {
                return false;
            }
            if (context.UseArea == ActionUseArea.IDE)
            {
                return isSupportedLanguage(Elrevia.Together.InternalAPI.IDEInterop.
                    IdeService.Instance.GetActiveDocumentLanguage());
            }
            else if (context.UseArea == ActionUseArea.DIAGRAM)
            {
                if (!base.IsApplicable(context))
                {
                    return false;
                }
            }
            if (context.Subject != null)
            {
                if (this.IsLibraryElement(context, null))
                {
                    return false;
                }
            }

            return this.GetSelection2(context, true).Count > 0 || this.IsAvaliableProject();
        }

        /// <summary>
        /// In the editor, the license feature and an active project are enough; elsewhere, at least
        /// one selected element is also required. Both variants check the same "license.qa.audit"
        /// feature.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            if (ActionUseArea.IDE.Equals(context.UseArea))
            {
                return LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.qa.audit") &&
                    this.IsProjectOpen();
            }
            else
            {
                return LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.qa.audit") &&
                    this.GetSelection2(context, true).Count > 0;
            }
        }
    }
}
