/*
 * Context property for an interaction occurrence. The getter prefers the context computed by
 * InteractionModelHelper and otherwise falls back to the stored text, wrapped in single quotes.
 * The setter first tries to link the occurrence to a context and stores the raw text only when
 * linking fails.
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
	class InteractionContextPropertyPerformer : PropertiesPerformer
	{
		override protected String GetValue(Element element, String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			String valueStr = InteractionModelHelper.GetInteractionContext(entity);

			if (valueStr == null)
			{
				valueStr = base.GetValue(element, propName);
				if (valueStr != null)
				{
					// Strips spaces and quotes from both ends, then re-quotes. For example, "
					// 'Main' " becomes "Main" and then "'Main'". An input of "''" trims to "" and
					// stays empty.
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

			bool res = InteractionModelHelper.SetLinkToInteractionContext(interactionOccurenceEntity, propValue);
			// When linking succeeds, nothing is stored and null is returned.
			if (!res)
				return base.SetValue(element, propName, propValue, template);

			return null;
		}
	}
}

}

}

}
