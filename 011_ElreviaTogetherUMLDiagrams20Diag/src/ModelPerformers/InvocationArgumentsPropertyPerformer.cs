/*
 * Reads and writes an invocation's message arguments as one string instead of a stored property
 * value. GetValue resolves the entity behind the element and asks the interaction helper for the
 * joined argument text. SetValue replaces all arguments, then clears the cached
 * "_messageArguments" on the linked message and return so they pick up the new arguments.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	class InvocationArgumentsPropertyPerformer : PropertiesPerformer
	{		
        protected override string GetValue(Element element, string propName)
		{
			Entity invocation =  ModelSearchHelper.GetEntity(element);
			return InteractionModelHelper.GetMessageArgumentsAsString(invocation);
		}
		
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Entity invocation =  ModelSearchHelper.GetEntity(element);

			// Arguments are deleted first, so a null value leaves the invocation with no arguments
			// at all.
			InteractionModelHelper.DeleteAllMessageArguments(invocation);
			if (propValue != null)
				InteractionModelHelper.AddMessageArguments(invocation, propValue);

			Entity invocationMessage = InteractionModelHelper.GetInvocationMessage(invocation);
			if (invocationMessage != null)
			{
				((PropertyCache)invocationMessage).ClearPropertyCache("_messageArguments", true);
			}
			Entity invocationReturn = InteractionModelHelper.GetInvocationReturn(invocation);
			if (invocationReturn != null)
			{
				((PropertyCache)invocationReturn).ClearPropertyCache("_messageArguments", true);
			}
			// No Property is returned because nothing is written to the element's own property.
			return null;
		}
	}
}
