/*
 * Specification property for an interaction occurrence. The getter prefers the specification from
 * InteractionModelHelper and otherwise returns the stored text in single quotes. The setter tries
 * to link to a specification and stores the text only when linking fails.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{
	class InteractionSpecificationPropertyPerformer : PropertiesPerformer
	{
		override protected String GetValue(Element element, String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			String valueStr = InteractionModelHelper.GetInteractionSpecification(entity);

			if (valueStr == null)
			{
				valueStr = base.GetValue(element, propName);
				if (valueStr != null)
				{
					// For example, "  'spec' " becomes "spec" and then "'spec'". Empty text stays
					// empty and unquoted.
					valueStr = valueStr.Trim(new char[] {' ', '\''});
					if (valueStr.Length > 0)
						valueStr = new StringBuilder().Append('\'').Append(valueStr).Append('\'').ToString();
				}
			}
			return valueStr;
		}

		override protected Property SetValue(Element element, String propName,
		                                     String propValue, Element template)
		{
			Entity interactionOccurenceEntity = ModelSearchHelper.GetEntity(element);

			// The value goes to the helper untrimmed, unlike the interaction-name performer, which
			// strips quotes first.
			bool res = InteractionModelHelper.SetLinkToInteractionSpecification(interactionOccurenceEntity, propValue);
			// On a failed link, the raw text is stored through the base. On success, nothing is
			// stored and null is returned.
			if (!res)
				return base.SetValue(element, propName,propValue, template);

			return null;
		}
	}
}

}

}

}
