/*
 * Limits link creation after the base check passes: a parent may hold only one child of this
 * metaclass unless the template's setParticipant is boolean true. With no template, or a
 * non-boolean value, the limit of one per parent stays. For example, setParticipant true makes
 * onlyOne false, so creation is allowed even when such a child exists.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	internal class ConstraintLinkCreatePerformer
		: DMCreateLinkPerformer
	{
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            bool res = false;
            if (base.CanCreate(parent, childMetaclass, template, source, destination))
            {
                bool onlyOne = true;
                if (template != null)
                {
                    object setParticipant = template.getObjectPropertyValue("setParticipant");
                    if (setParticipant is bool)
                        onlyOne = !(bool)setParticipant;
                }
                res = !onlyOne || ModelSearchHelper.FindFirstChildEntityByMetaclass(parent, childMetaclass) == null;
            }
            return res;
        }
    }
}
