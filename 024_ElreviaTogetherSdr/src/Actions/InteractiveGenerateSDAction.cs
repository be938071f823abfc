/*
 * Defines a second sequence-diagram action that shares BaseAction's selection helper. Its CanApply
 * adds a round-trip feature license to the diagram license. Its IsApplicable limits it to C# or
 * VB.NET subjects on a sequence view where some selected entity has no children. Apply returns
 * true without producing a diagram.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Sdr.Utils;
using Elrevia.Together.Sdr.Gsd;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Actions
{
    /// <summary>Action that generates the simple SequenceDiagram.
	/// </summary>
	public class InteractiveGenerateSDAction : BaseAction
	{
		public InteractiveGenerateSDAction(ActionInitializer initializer): base (initializer)
		{
		}

        public override Boolean Apply(IActionContext context)
		{

            GenerateSDScript generateSD = new GenerateSDScript();

			return true;
		}

        public override Boolean CanApply(IActionContext objContext)
        {
			return ( 
                Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.SequenceDRoundtrip") &&
                Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsDiagramAllowed("Interaction Diagram") &&
				base.CanApply(objContext));
		}

		public override bool IsApplicable(IActionContext objContext)
        {
			// base here is AbstractAction's check, because BaseAction does not override
			// IsApplicable. A context without a diagram skips the view check. A diagram whose
			// @ViewType is missing or not "Sequence" rejects the action.
			if (base.IsApplicable(objContext) && SdrActionsExtensionProvider.isSupportedLanguage(objContext.Subject))
			{
				ReferenceCollection diagram = objContext.Diagram;
				if (diagram != null)
				{
					String viewType = diagram.getPropertyValue("@ViewType");
                    if (viewType == null || !viewType.Equals("Sequence"))
					{
						return false;
					}
				}
	            // The first selected entity with no children makes the action applicable. An empty
	            // selection, or one where every entity has children, gives false.
	            ArrayList list = GetSelection();
	            foreach (Element element in list)
	            {
		            Entity entity = element as Entity;
		            if (entity != null && entity.children().getCount() == 0)
		            {
			            return true;
		            }
	            }
	        }
	        return false;
        }
    }
}
