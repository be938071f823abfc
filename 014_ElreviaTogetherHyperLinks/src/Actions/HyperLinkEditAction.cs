using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;


namespace Elrevia.Together.HyperLinks.Actions {
    /// <summary>
    /// Opens the HyperLinksDlg window
    /// </summary>
    internal class HyperLinkEditAction : BaseDiagramAction {

        public HyperLinkEditAction(AbstractAction.ActionInitializer initializer)
            : base(initializer) {
        }

        /// <summary>
        /// Specifies if the action will be enable on a specific diagram (or workspace).
        /// </summary>
        /// <param name="context">The context on which the action will be applied.</param>
        /// <returns>true if the action will be enable on a specific diagram (or workspace)</returns>
        public override bool CanApply(IActionContext context) {
            bool result = false;
            
            // Needs the "license.hyperlink" feature plus a subject in the context; which element
            // types qualify is checked in IsApplicable.
            if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.hyperlink")) {
                Element subject = context.Subject;

                if (subject != null) {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Executed to perform the action.
        /// </summary>
        /// <param name="context">The context on which the action will be applied.</param>
        public override bool Apply(IActionContext context) {
            bool refreshOnDiagram = false;
            Entity selectedElement = GetRealSubject(context);

            // GetRealSubject may return null, and then nothing is opened and false is returned.
            if (selectedElement != null) {
                HyperLinksDlg hld = new HyperLinksDlg(selectedElement);
                // Changes are written only when the dialog ends with OK; Cancel leaves the model
                // untouched.
                if (DialogResult.OK == hld.ShowDialog(IdeService.Instance.MainIDEWindow)) {
                    ModelTransactionHelper modelTransaction = ModelAccess.getInstance().getTransactionHelper();

                    ModelBatch processData = new ModelBatch(ProcessHyperlinks);

                    // The element and URL lists are passed in the same order that
                    // ProcessHyperlinks(params object[]) reads them by index: element, removed,
                    // added.
                    modelTransaction.ExecuteBatchProcess(processData, selectedElement, hld.RemovedUrls, hld.AddedUrls );
                    refreshOnDiagram = true;
                }
                // The dialog is disposed whether it ended with OK or not.
                hld.Dispose();
            }

            return refreshOnDiagram;
        }

        /// <summary>
        /// Batch callback adapter; a wrong type at any index becomes null through the "as" casts.
        /// </summary>
        private object ProcessHyperlinks(params object[] data) {
            return ProcessHyperlinks(data[0] as Element , data[1] as StringEnumeration, data[2] as StringEnumeration);
        }

        private bool ProcessHyperlinks(Element element, StringEnumeration toRemove, StringEnumeration toAdd) {
            bool result = false;

            // Removals go before additions, so a URL that is both removed and re-added stays
            // linked.
            while (toRemove.hasMoreElements()) {
                string url = toRemove.next();
               
                HyperlinkManagerAccess.HyperlinkManager.RemoveHyperlink(element, url);
                result = true;
            }

            while (toAdd.hasMoreElements()) {
                string url = toAdd.next();

                HyperlinkManagerAccess.HyperlinkManager.AddHyperlink(element, url);
                result = true;
            }

            // True when at least one URL was removed or added.
            return result;
        }


        /// <summary>
        /// Gets if the action will be enabled or not.
        /// </summary>
        /// <param name="context">The context on which the action will be applied.</param>
        /// <returns>true if the action will be enabled</returns>
        public override bool IsApplicable(IActionContext context) {
            bool result = false;

            if (StandardIsApplicable(context)) {
                Entity selectedElement = GetRealSubject(context);

                if (selectedElement != null) {
                    // Library elements are excluded only when "$ReadOnly" is "True".
                    if (!IsLibraryElement(context, selectedElement) || !Boolean.TrueString.Equals(selectedElement.getPropertyValue("$ReadOnly"))) {
                        // Automatic dependency links are never editable.
                        result = !SciUtils.IsAutoDependencyLink(selectedElement);
                    }
                }
            }
            return result;

        }
    }
}
