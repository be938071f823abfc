/*
 * Handles moving an association end link, whose code lives inside an association class rather than
 * in the link's own container. The association class is found by extracting its identifier from
 * the unique name of the target aspect and looking it up in the model. That class's code element
 * becomes the code container, while the entity container is kept as given. A move is allowed only
 * when the base check passes and the model attribute bound to the link's code element could itself
 * move into that association class.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelPerformers.Basics;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using BC = Elrevia.SCI;
using DMAccess = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	/// <include file='Doc/C#/SciPasteAssociationEndLinkPerformer.cs.xml' path='AssociationEndLinkPerformerExplain/SciPasteAssociationEndLinkPerformer/Class[@name="SciPasteAssociationEndLinkPerformer"]/ClassExplain/*'/>
	public class SciPasteAssociationEndLinkPerformer : SciPasteLinkPerformer
	{
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool result = false;
			Entity copyElement = ModelSearchHelper.GetEntity(element);
			// A null target or an element that does not resolve to an entity is refused before any
			// lookup.
			if (container == null || copyElement == null)
			{
				return false;
			}
			if (base.CanMove(element, container, template))
			{
				Entity associatioinClass = GetAssociatioinClass(container);
				Entity attribute = GetAttributeForLink(copyElement);
				{
					if (associatioinClass != null && attribute != null && DMAccess.getInstance().getCopyHelper().CanMoveTo((Element)attribute, associatioinClass, template))
					{
						result = true;
					}
				}
			}
			return result;
		}

		protected override BC.SciContainer GetSciContainer(Entity entity, Element pastedElement)
		{
			BC.SciContainer result = null;
			if (entity != null)
			{
				Entity associatioinClass = GetAssociatioinClass(entity);
				if (associatioinClass != null)
				{
					// The as-cast yields null when the association class's code element is not a
					// container, which makes the caller stop the move.
					result = (Basics.SciUtils.FindCodeElement(associatioinClass)) as BC.SciContainer;
				}
			}
			return result;
		}

		private Entity GetAttributeForLink(Entity link)
		{
			Entity attribute = null;
			BC.SciObject scilink = Basics.SciUtils.FindCodeElement(link);
			if (scilink != null)
			{
				// The attribute is the model node bound to the link's code element; a link with no
				// code element gives null and so cannot move.
				attribute = SciHelper.FindModelNode(scilink) as Entity;
			}
			return attribute;
		}

		private Entity GetAssociatioinClass(Entity linkAspect)
		{
			Entity associationClass = null;
			if (linkAspect != null)
			{
				// When the unique name carries no association-class identifier, no class is found,
				// so both CanMove and GetSciContainer fail for this target.
				string uin = InternalAPI.Util.Persistence.UniqueNameUtil.extractAssociationClassUin(((Element)linkAspect).getUniqueName().getUin());
				if (uin != null)
				{
					associationClass = DMAccess.getInstance().findElement(uin) as Entity;
				}
			}
			return associationClass;
		}

		protected override Entity GetEntityContainer(BC.SciObject sciContainer, Entity container)
		{
			// Keeps the target as given, because the code container is the association class, not
			// an entity to move into.
			return container;
		}
	}
}
