/*
 * Creates an interaction use frame by giving its metaclass to the shared frame-creation action.
 */
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class CreateInteractionOccurenceAction : CreateFrameAction
	{
		public CreateInteractionOccurenceAction(ActionInitializer initializer)
			: base(initializer, "SD20_InteractionUse")
		{
		}
	}
}
