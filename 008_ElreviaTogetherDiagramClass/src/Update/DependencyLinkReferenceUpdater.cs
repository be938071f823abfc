using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Update
{
	//  NOTE The update algorithm for dependency link is different from the standard algorithm
	//  described in @link LinkReferenceUpdater.
	//  The difference is that for dependency link's annotation the algorithm used in association link's
	//  annotation is used(@link AssociationLinkReferenceUpdater). For Dependency link it has to be considered
	//  whether this is an annotation or a dependency link.

	/// <summary>
	///   Update of references for dependency links.
	/// </summary>
	/// <remarks>
	///   For detailed description for the algorithm see sourcecoderemarks tag below.
	/// </remarks>
	internal class DependencyLinkReferenceUpdater : LinkReferenceUpdater
	{
		/// <summary>
		/// Auto dependency links use the standard base resolution. Any other dependency link is
		/// handled like an association link annotation, with its client taken from the source's
		/// parent.
		/// </summary>
		public override void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source,
			ref Entity destination)
		{
			//  override for the first step
			//  we need to resolve the client from the client's parent
			//  but the destination may be resolved as usual

			if (SciUtils.IsAutoDependencyLink((Element) origin))
			{
				// The return is required; without it the annotation handling below would overwrite
				// the base results.
				base.resolveParticipantReferenceEntities(origin, refColl, ref source, ref destination);
				return;
			}

			//  client
			source = (Entity) ((Link) origin).Source.getParent();

			//  destination
			destination = ((Link) origin).Destination as Entity;
		}

		/// <summary>
		/// Auto dependency links are validated by the base class. The others are accepted only when
		/// both references are direct children of the collection.
		/// </summary>
		public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef,
			Reference destRef, ref Reference parentRef)
		{
			//  override for the third step
			//  in addition to the standard validation of participants and parents,
			//  we need to set ourselves for parent reference

			if (SciUtils.IsAutoDependencyLink((Element) origin))
			{
				return base.isValidParticipantAndParentReferences(origin, refColl, sourceRef, destRef, ref parentRef);
			}

			// On success the source reference becomes the parent reference, the same as for
			// association links.
			if (sourceRef.getParentReference() == refColl && destRef.getParentReference() == refColl)
			{
				//  we are better in this way.
				parentRef = sourceRef;
				return true;
			}

			return false;
		}
	}
}
