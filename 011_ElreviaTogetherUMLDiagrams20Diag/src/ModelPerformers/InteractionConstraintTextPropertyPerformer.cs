/*
 * Reads and writes the "$body" of an element's first "Constraint" child. The getter returns null
 * when there is no such child. The setter writes the body and then clears "_constraint_text" in
 * the property cache of the interaction operand found for the element, so its cached text is
 * rebuilt. It returns the Property from the write.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{
	class InteractionConstraintTextPropertyPerformer : PropertiesPerformer
	{
		override protected String GetValue(Element element, String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");
			if (constraint == null)
				return null;

			return constraint.getPropertyValue("$body");
		}

		override protected Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			// Unlike the getter, the setter does not check for a missing Constraint child, so one
			// must exist.
			Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");

			Property prop = constraint.setPropertyValue("$body", propValue);

			// The cache is cleared only after the body has been written, so a rebuilt value reads
			// the new text.
			Entity interactionOperand = InteractionModelHelper.FindInteractionOperandForIConstraint(entity);
			((PropertyCache)(object)interactionOperand).ClearPropertyCache("_constraint_text", true);

			return prop;
		}
	}
}

}

}

}
