/*
 * Serves an interaction operand's constraint language as a property. The getter always reports
 * "text", and CanSetValue rejects every write. SetValue can still store a value in "_language" on
 * the constraint returned by GetIConstraintForInteractionOperand with true.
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
	class IOConstraintLanguagePropertyPerformer : PropertiesPerformer
	{

		override protected String GetValue(Element element, String propName)
		{
			return "text";
		}

		override protected bool CanSetValue(Element element,String propName,
		                                    String propValue, Element template)
		{
			// Every value is rejected, whatever the element or text.
			return false;
		}

		override protected Property SetValue(Element element, String propName,
		                                     String propValue, Element template)
		{
		    Entity entity = ModelSearchHelper.GetEntity(element);
			// Passes true, whereas the text performer's getter passes false and handles a null
			// result. The write below assumes a constraint comes back.
			Entity constraint = InteractionModelHelper.GetIConstraintForInteractionOperand(entity, true);

			constraint.setPropertyValue("_language", propValue);

			// Returns null instead of a Property after writing.
			return null;
		}
	}
}

}

}

}
