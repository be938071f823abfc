/*
 * Language property for an element whose first "Constraint" child holds the value. Reads always
 * return "text", and CanSetValue rejects writes. SetValue writes "@language" on that child and
 * then clears the "_constraint_language" entry in the property cache of the interaction operand
 * found for the element. This keeps the operand's cached value from outliving the write, and the
 * setter returns the Property produced by the write.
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
	class InteractionConstraintLanguagePropertyPerformer : PropertiesPerformer
	{

		override protected String GetValue(Element element, String propName)
		{
			return "text";
		}

		override protected bool CanSetValue(Element element, String propName,
		                                    String propValue, Element template)
		{
			return false;
		}

		override protected Property SetValue(Element element, String propName,
		                                     String propValue, Element template)
		{
		    Entity entity = ModelSearchHelper.GetEntity(element);
			// The element must have a "Constraint" child, because the next line dereferences the
			// result without a check.
			Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(entity, "Constraint");
			Property prop = constraint.setPropertyValue("@language", propValue);

			// The operand is cast through object to PropertyCache, so it must implement that type
			// or the cast throws.
			Entity interactionOperand = InteractionModelHelper.FindInteractionOperandForIConstraint(entity);
			((PropertyCache)(object)interactionOperand).ClearPropertyCache ("_constraint_language", true);

			return prop;
		}
	}
}

}

}

}
