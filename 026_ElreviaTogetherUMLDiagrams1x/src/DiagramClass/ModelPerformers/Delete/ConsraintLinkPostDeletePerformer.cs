/*
 * Undoes, after a constraint link is deleted, the back reference that ConstraintLinkPerformer
 * stores on the link's destination. It looks for a destination property whose value is the
 * source's uin, clears it, then clears the destination's property cache.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
    using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;

	public class ConsraintLinkPostDeletePerformer : BasicPostDeletePerformer
	{
        protected override void PostDelete(Entity entity)
		{
			// This runs before the cast and the null checks, so it is called for each deleted
			// link, including one with a missing end.
			PerformerUtils.RefreshDepedantElements(entity);

            Link link = (Link) entity;
            // With either end gone there is no uin to match or no element to clean, so only the
            // refresh above happens.
            if (link.Source != null && link.Destination != null)
		{
                string sourceUIN = link.Source.getUniqueName().getUin();
                // The destination may hold several referenced element entries, one per constraint
                // that points to it.
                PropertyEnumeration props = ((PropertyMap)link.Destination).properties("@mod__constraintReferencedElement");
                while (props.hasMoreElements())
                {
                    Property property = props.next();
                    // Example: constraint with uin X linked to class A; A's entry holding X is
                    // found and set to null.
                    if (property.getValue() == sourceUIN)
                    {
                        try
                        {
                            // A veto leaves the value in place; the loop still stops at the first
                            // match.
                            property.setValue(null);
                        }
                        catch (VetoException ve)
                        {
                }
                        break;
            }
        }
                ((PropertyCache)(object)link.Destination).ClearPropertyCache(null, true);
        }
    }
}
}
