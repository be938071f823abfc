/*
 * Refuses a container link whose destination is the interaction container already resolved from
 * the source. Otherwise the base check decides.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class InteractionContainerLinkCreatePerformer : DMCreateLinkPerformer
	{
		protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			// When this comparison fails, && skips the base check entirely.
			bool isValid = InteractionModelUtil.GetInteractionContainerSafe(source as ReferenceCollection) != destination;
			return isValid && base.CanCreate(parent, childMetaclass, template, source, destination);
		}
	}
}
