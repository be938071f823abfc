/*
 * Selects, in the model view tree, the model entity behind an imported diagram element, then shows
 * the model explorer. The action is offered only for subjects that carry the "$imported" property.
 * It can be applied in the requirements or use case views, to diagrams, or to a fixed set of
 * class, interface and package metaclasses.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.Diagram.Basics.Actions
{
	/// <summary>
	/// Navigates to the element from the diagram
	/// </summary>
	internal class NavigateToElementAction : BaseDiagramAction
	{
		public NavigateToElementAction(AbstractAction.ActionInitializer initializer) : base(initializer)
		{
		}

		public override bool IsApplicable(IActionContext context)
		{
			bool isOk = false;
			if (base.IsApplicable(context))
			{
				// The subject is cast to PropertyMap directly, so every subject that reaches this
				// point must be one.
				isOk = (((PropertyMap)context.Subject).hasProperty("$imported"));
			}
			return isOk;
		}

		public override bool CanApply(IActionContext context)
		{
			bool isOk = false;
			MetaInfo info = context.Subject.getMetaInfo();
			ModelViewType type = ModelViewAccess.GetInstance().ModelViewTree.ViewType;
			// These views and diagram subjects are accepted whatever their metaclass; anything
			// else must match one of the cases below.
			if(type == ModelViewType.forRequirements ||
				type == ModelViewType.forUseCase ||
				info.TheMetaCategory ==
            "Category_Diagram")
			{
				isOk = true;
			}
			else
			{
				switch(info.TheMetaclass)
				{
					case "Class":
					case "Interface":
					case "AssociationClass":
					case "Package":
					case "Class20":
					case "Interface20":
						isOk = true;
						break;
					default:
						break;
				}
			}
			return isOk;
		}

		public override void PostApply(IActionContext context)
		{
			// When no entity is found, nothing is selected and the explorer is not shown.
			Entity model = ModelSearchHelper.GetEntity(context.Subject);
			if(model != null)
			{
				// The tree selection is set by the entity's unique ID.
				ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(model.getUniqueName().getID());

                Elrevia.Together.InternalAPI.IDEInterop.IIdeService ideService = ServiceProvider.Instance.GetService(typeof(Elrevia.Together.InternalAPI.IDEInterop.IIdeService)) as Elrevia.Together.InternalAPI.IDEInterop.IIdeService;
                ideService.ShowModelExplorer(true);
			}
		}
	}
}
