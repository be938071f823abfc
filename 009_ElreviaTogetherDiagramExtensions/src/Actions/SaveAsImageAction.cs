/*
 * Opens a dialog for saving a diagram as an image. The license feature gates the action before the
 * base check runs. On apply, the subject is resolved to a diagram reference, either directly or,
 * for a project or package entity, as its default class diagram. That reference's collection then
 * seeds SaveToImageDialog.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramExtensions.Export.File;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramExtensions.Actions
{
	class SaveAsImageAction : BaseDiagramAction
	{

		public SaveAsImageAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{ 
		}

		public override bool IsApplicable(IActionContext objContext)
		{
			// Adds nothing to the base applicability check.
			return base.IsApplicable(objContext);
		}

		public override bool CanApply(IActionContext context)
		{
			bool canApply = false;
			if (LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.export.asimagediagram"))
			{
				canApply = base.CanApply(context);
			}
			return canApply;
		}

		public override void PostApply(IActionContext context)
		{
			// A Reference subject is used as is; otherwise an Entity whose metaclass is "Project"
			// or "Package" is mapped to its default class diagram.
			Reference reference = context.Subject as Reference;
			if (reference == null)
			{
			    Entity entity = context.Subject as Entity;
                if (entity != null)
                {
			        string metaclass = ((Element)entity).getUniqueName().getMetaclass();
			        // Any other metaclass matches no case, so reference stays null and no dialog
			        // opens.
			        switch (metaclass)
			        {
			            case "Project":
			            case "Package":
			                {
			                    reference = ModelSearchHelper.FindDefaultClassDiagram(entity);
			                    break;
			                }
			        }
                }
			}
			// When the lookup finds no diagram, the action ends without feedback.
			if (reference != null)
			{
				ReferenceCollection referenceCollection = reference.getReferenceCollection();
				SaveToImageDialog saveToImageDialog = new SaveToImageDialog(referenceCollection);
				saveToImageDialog.ShowDialog();
			}
		}
	}
}
