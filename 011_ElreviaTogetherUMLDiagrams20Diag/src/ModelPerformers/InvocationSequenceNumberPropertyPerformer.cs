/*
 * Sets an invocation's sequence number either as given or through parsing. With the template flag
 * "do_not_parse_sequence_number", the value is stored verbatim and the first SD20_Message child's
 * cached "call_cachedSequenceNumber" is cleared. Otherwise
 * SequenceNumberPropertyHelper.ChangeSequenceNumber handles the value.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	class InvocationSequenceNumberPropertyPerformer : PropertiesPerformer
	{
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			if (template != null && template.getObjectPropertyValue("do_not_parse_sequence_number") != null)
			{
				Property prop = base.SetValue(element, propName, propValue, template);
				Entity invocationMessage = ModelSearchHelper.FindFirstChildEntityByMetaclass(ModelSearchHelper.GetEntity(element), "SD20_Message");
				((PropertyCache)invocationMessage).ClearPropertyCache("call_cachedSequenceNumber", true);
				return prop;
			}
			// The helper does the store, so this branch returns no Property.
			SequenceNumberPropertyHelper.ChangeSequenceNumber(element, propValue);
			return null;
		}
	}
}
