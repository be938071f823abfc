/*
 * Accepts a classifier-to-class link when its destination reference belongs directly to the given
 * collection, whatever holds the source, and takes the source reference as parent.
 * validateLinkReference refuses every link outright.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update {
	public class ClassifierToClassLinkReferenceUpdater : LinkReferenceUpdater {
		public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef) {
			if (destRef.getParentReference() == refColl) {
				parentRef = sourceRef;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Always false, whatever references are passed.
		/// </summary>
		protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef) {
			return false;
		}
	}
}
