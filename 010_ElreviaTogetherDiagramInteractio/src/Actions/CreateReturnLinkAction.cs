/*
 * Creates return links, enabled only on sequence diagrams through SequenceDiagramAction.
 */
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// Summary description for CreateReturnLinkAction.
	/// </summary>
	internal class CreateReturnLinkAction : SequenceDiagramAction
	{
		public CreateReturnLinkAction(AbstractAction.ActionInitializer initializer) : base(initializer, "Return Link")
		{
		}
	}
}
