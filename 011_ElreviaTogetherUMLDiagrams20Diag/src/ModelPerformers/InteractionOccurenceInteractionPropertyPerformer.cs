/*
 * Interaction-name property for an interaction occurrence. The getter prefers the name from
 * InteractionModelHelper and otherwise returns the stored text in single quotes. The setter strips
 * quotes and spaces, tries to link the occurrence to an interaction by that name, and clears the
 * stored text on success or stores the trimmed text on failure.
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
	class InteractionOccurenceInteractionPropertyPerformer : PropertiesPerformer
	{
		override protected String GetValue(Element element, String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			String valueStr = InteractionModelHelper.GetInteractionOccurenceInteractionName(entity);

			if (valueStr == null)
			{
				valueStr = base.GetValue(element, propName);
				if (valueStr != null)
				{
					// For example, " 'Login'" becomes "Login" and then "'Login'", while an empty
					// result is returned unquoted.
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
			if (propValue != null)
				propValue = propValue.Trim(new char[] {'\'', ' '});
			bool res = InteractionModelHelper.SetLinkToInteraction(interactionOccurenceEntity, propValue);

			if (!res)
				return base.SetValue(element, propName, propValue, template);
			else
			{
				// After a successful link, the stored text is cleared so only the link supplies
				// the name.
				base.SetValue(element, propName, null, template);
			}

			return null;
		}
	}
}

}

}

}
