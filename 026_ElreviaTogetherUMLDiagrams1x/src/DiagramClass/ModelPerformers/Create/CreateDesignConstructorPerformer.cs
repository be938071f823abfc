/*
 * Binds the new node to its model element, then adds a "constructor" @stereotype to the matching
 * design element when one is found. Template properties are applied last, after the stereotype.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	public class CreateDesignConstructorPerformer
		: DMCreateNodePerformer
	{
		protected override void BeforeCommit (Entity newEntity, Entity template)
		{
			bindModelElement (newEntity);
			IDSElement dsElement = DMPerformerUtil.FindDSElement (newEntity as Element);
			if (dsElement != null)
				dsElement.addProperty("@stereotype", "constructor");
			setPropertiesFromTemplate(newEntity, template);
		}
	}
}
