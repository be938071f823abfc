/*
 * Accepts a parent reference only when the reference collection belongs to a SequenceDiagram20
 * diagram and the interaction found for that collection is the origin's direct parent; everything
 * else is rejected.
 */
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using System;
using Utils = Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Update {
	/// <summary>
	/// InteractionReferenceUpdater.
	/// </summary>
	internal class InteractionReferenceUpdater : NodeReferenceUpdater {
		public override bool isValidParentReference(Entity origin, ReferenceCollection refColl,
									Reference parentRef, Reference template) {
			if ("SequenceDiagram20".Equals(refColl.getUniqueName().getMetaclass())) {
				// This is a reference comparison, so an origin nested deeper, or under another
				// interaction, gives false.
				if ( Utils.InteractionModelHelper.GetInteraction(refColl) == origin.getParent()) {
					return true;
				}
			}

			return false;
		}
	}
}
