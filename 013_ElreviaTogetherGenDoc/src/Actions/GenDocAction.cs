/*
 * Exposes documentation generation as an IDE action that is offered only while the license allows
 * the gendoc feature. Apply only reports success. PostApply resolves the selected element, passes
 * it to GenerateDocumentation and runs it, and turns any failure into an error box and a log
 * trace.
 */
#region Using directives

using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using LicenseMgr = Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
using RManager = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

#endregion

namespace Elrevia.Together.GenDoc.Actions
{
    class GenDocAction : AbstractAction
    {
        #region Constructors and Destructors

        public GenDocAction(ActionInitializer initializer) : 
                base(initializer)
        {
        }

        #endregion // Constructors and Destructors
                
        #region Functions

        public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            // Nothing is checked or done here; the generation runs in PostApply.
            return true;
        }

        public override void PostApply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
			#region code
            Element elemToDoc = context.Subject;
            if (elemToDoc != null)
            {
				// the subject may be a package in a project or a reference to one
				if (elemToDoc is Reference)
				{
					Reference elemRef = elemToDoc as Reference;
					// A selected reference is swapped for the element it points to, so the
					// generator gets the model element itself.
					elemToDoc = elemRef.getEntity();
				}
                try
                {
                    // The as-cast gives null for a subject that is not an Entity, and that null is
                    // passed on unchanged.
                    GenerateDocumentation documentation = new GenerateDocumentation(elemToDoc as Entity);
                    documentation.run();
                }
                catch (Exception ex)
                {
                    // Failures from either construction or run are shown in a modal box owned by
                    // the main IDE window and titled from the pane_title resource. They are then
                    // traced under Gendoc and are not rethrown.
                    System.Windows.Forms.MessageBox.Show(IdeService.Instance.MainIDEWindow, ex.Message,
                        RManager.ResManager.CallerResourceProvider().GetString("pane_title"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    GlobalLog.Instance.TraceException("Gendoc", this, ex);
                }
            }
            #endregion
        }

        // set enablement

        public override bool CanApply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            // Enablement ignores the context and its subject and depends on the license feature
            // alone.
            return LicenseMgr.LicenseManager.IsFeatureAllowed("license.gendoc");
        }

        #endregion // Functions
    }
}
