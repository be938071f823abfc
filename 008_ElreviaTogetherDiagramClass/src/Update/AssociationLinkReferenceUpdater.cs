using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Update
{
	//  NOTE The update algorithm for association link is different from the standard algorithm 
	//  described in @link LinkReferenceUpdater.
	//  The difference comes from the fact that association link is only annotation for Association relationship and does
	//  not render information about the client/supplier. The information about the source and the destination end of the Association
	//  come from another source - the parent Association relationship - the association link annotates.
	//  In this sense, Together considers an Association Link as a (semantic) link but with no graphical elements.
	//  The main reason for having different implementation for Association link(s) update is based on the fact that until
	//  Message Driven Association Update triggers the updaters, there is no Association element for the Association link to
	//  take semantic information from, in order to be updated.
	//
	//  The update algorithm is changed in the following way:
	//      1. Resolve source (comes from the client element's parent) and destination
	//      2. Create and validate references from each reference collection
	//      3. Create a reference for the path and initialize it with the path and the name of the parent reference

	/// <summary>
	///   Update of references for association links.
	/// </summary>
	/// <remarks>
	///   For detailed description for the algorithm see sourcecoderemarks tag below.
	/// </remarks>
	internal class AssociationLinkReferenceUpdater : LinkReferenceUpdater
	{
		/// <summary>
		/// Step one: the client is taken as the parent of the link's source, not the source itself.
		/// The destination is resolved as usual. The casts throw if origin is not a Link or the
		/// parent is not an Entity. A destination that is not an Entity becomes null.
		/// </summary>
		public override void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source,
			ref Entity destination)
		{
			//  override for the first step
			//  we need to resolve the client from the client's parent
			//  but the destination may be resolved as usual

			//  client
			source = (Entity) ((Link) origin).Source.getParent();

			//  destination
			destination = ((Link) origin).Destination as Entity;
		}

		/// <summary>
		/// Step three: the pair is valid only when both participant references sit directly under
		/// the reference collection being updated. The source reference then becomes the parent
		/// reference, so the link is placed under its client.
		/// </summary>
		public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef,
			Reference destRef, ref Reference parentRef)
		{
			//  override for the third step
			//  in addition to the standard validation of participants and parents,
			//  we need to set ourselves for parent reference

			if (sourceRef.getParentReference() == refColl && destRef.getParentReference() == refColl)
			{
				//  we are better in this way.
				parentRef = sourceRef;
				// The parent reference is only assigned on success and is left untouched on
				// failure.
				return true;
			}

			// Participants placed elsewhere, such as nested inside another reference, are
			// rejected.
			return false;
		}

		/// <summary>
		/// Step four always returns false, so this updater never creates a link reference itself.
		/// </summary>
		protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef,
			ref Reference sourceRef, ref Reference destRef)
		{
			//  override for the fourth step
			//  we don't need to create the reference

			return false;
		}
	}
}
