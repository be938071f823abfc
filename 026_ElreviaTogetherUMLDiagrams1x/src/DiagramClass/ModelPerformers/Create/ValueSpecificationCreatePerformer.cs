/*
 * Allows a ValueSpecification only when the parent has no child of that metaclass yet, which caps
 * it at one per parent. The scan stops at the first match, and the base check runs only when none
 * is found.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	internal class ValueSpecificationCreatePerformer
		: DMCreateNodePerformer
	{
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            bool found = false;
            for (EntityEnumeration enumeration = parent.childEntities();
                enumeration.hasMoreElements(); )
            {
                Entity child = enumeration.next();
                if ("ValueSpecification" == child.getUniqueName().getMetaclass())
                {
                    found = true;
                    break;
                }
            }
            return !found && base.CanCreate(parent, childMetaclass, template);
        }
    }
}
