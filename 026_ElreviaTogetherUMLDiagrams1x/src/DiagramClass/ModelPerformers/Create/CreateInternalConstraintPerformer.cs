/*
 * Allows creation only when the base check passes and there is either no template or a template
 * without a CreateAction value. A template that carries one is refused.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	public class CreateInternalConstraintPerformer
		: DMCreateNodePerformer
	{
		protected override bool CanCreate (Entity parent, string childMetaclass, Entity template)
		{
			bool res = false;
			if (base.CanCreate (parent, childMetaclass, template))
				res = template == null || template.getObjectPropertyValue ("CreateAction") == null;
			return res;
		}
	}
}
