/*
 * Accepts a class link's participants only when both the source and destination references sit
 * directly in the given collection, and then uses the source reference as the link's parent.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update {
	public class ClassLinkReferenceUpdater : LinkReferenceUpdater {
		public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef) {
			if (sourceRef.getParentReference() == refColl && destRef.getParentReference() == refColl) {
				parentRef = sourceRef;
				return true;
			}
			return false;
		}
	}
}
