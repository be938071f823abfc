/*
 * After a link is created, records its source's UIN on the destination as a
 * @mod__constraintReferencedElement property. The UIN is added only when no existing property with
 * that name holds it, so each distinct source appears once. A veto on the add is ignored. The
 * destination's property cache is cleared afterward so later reads see the change. Links without a
 * destination are skipped.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	internal class ConstraintLinkPostCreatePerformer
		: BasicPostCreatePerformer
	{
		protected override void PostCreate (Entity parent, Entity link, Entity template)
		{
			if ((link as Link).Destination == null)
				return;
			string constrainedUin = (link as Link).Source.getUniqueName().getUin();
			bool isNewReference = true;
			for (var enumeration = (link as Link).Destination.properties("@mod__constraintReferencedElement");
				enumeration.hasMoreElements(); )
			{
				Property prop = enumeration.next();
				if (prop.getValue() == constrainedUin)
				{
					// already exists
					isNewReference = false;
					break;
				}
			}
			if (isNewReference)
			{
				try
				{
					(link as Link).Destination.addProperty("@mod__constraintReferencedElement", constrainedUin);
				}
				catch (VetoException)
				{
					// don't care
				}
			}
            ((PropertyCache)(object)(link as Link).Destination).ClearPropertyCache(null, true);
		}
	}
}
