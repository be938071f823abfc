/*
 * Resolves and checks the participants of a constraint link; origin must be a Link, or the casts
 * throw InvalidCastException. Participants are accepted only when both references sit directly in
 * the given collection, with the source reference as parent, and validateLinkReference refuses
 * every link.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Update {
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	class ConstraintLinkReferenceUpdater : LinkReferenceUpdater {
		public override void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source, ref Entity destination) {
			source = ((Link)origin).Source as Entity;
			if (((Link)origin).Destination != null) {
				// A destination whose parent is a project or namespace is kept. One whose parent
				// has any other meta type is replaced by that parent, and a missing destination
				// gives null.
				switch (((Entity)((Link)origin).Destination).getParent().getMetaInfo().TheMetaType) {
					case "mt:Project":
					case "mt:design:Namespace":
					case "mt:Namespace":
						destination = ((Link)origin).Destination as Entity; break;
					default:
						destination = ((Entity)((Link)origin).Destination).getParent(); break;
				}
			} else {
				destination = null;
			}
		}
		public override bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef) {
			if (sourceRef.getParentReference() == refColl && destRef.getParentReference() == refColl) {
				parentRef = sourceRef;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Always false, so no constraint link passes this check.
		/// </summary>
		protected override bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef) {
			return false;
		}
	}
}
