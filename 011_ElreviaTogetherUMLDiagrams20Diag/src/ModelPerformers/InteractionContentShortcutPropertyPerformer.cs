/*
 * Reports the "$imported"-based shortcut value only for references nested inside an interaction
 * and returns null for all others.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together {

namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{

	public class InteractionContentShortcutPropertyPerformer : ShortcutPropertyPerformer
	{
		/// <summary>
		/// The base class is given "$imported" as its property name.
		/// </summary>
		public InteractionContentShortcutPropertyPerformer() :
			base("$imported") {
		}

		override protected String GetValue(Element element, String propName)
		{
			// The element must be a Reference, because the as-cast result is used without a null
			// check.
			Reference parentRef = element as Reference;
			Entity parent = parentRef.getEntity();

			// Returns null when the entity's real parent is not the entity behind the parent
			// reference.
			if (!Object.ReferenceEquals(parent.getParent(), parentRef.getParentReference().getEntity()))
				return null;

			// The shortcut is only for Interactions
			Reference interaction = ModelSearchHelper.FindParentReferenceByMetaclass(parentRef, "SD20_Interaction", false);
			if (interaction == null)
				return null;

			// A direct child of the interaction reference gets null. Only deeper descendants reach
			// the base value.
			if (interaction == parentRef.getParentReference())
				return null;

			return base.GetValue(element, propName);
		}
	}
}

}

}

}
