/*
 * Gives each new entity a ValueSpecification child unless its template holds any value for
 * dont_create_value_specification_automatically. A veto on that creation is ignored, which leaves
 * the entity without one.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	internal class ConstraintPostCreatePerformer
		: BasicPostCreatePerformer
	{
		protected override void PostCreate (Entity parent, Entity child, Entity template)
		{
			if (template == null || template.getObjectPropertyValue ("dont_create_value_specification_automatically") == null)
			{
				try
				{
					child.createChildEntity ("ValueSpecification", null);
				}
				catch (VetoException)
				{
					// don't care
				}
			}
		}
	}
}
