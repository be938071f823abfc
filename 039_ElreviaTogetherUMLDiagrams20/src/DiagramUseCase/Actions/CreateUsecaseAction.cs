using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramUseCase.Actions
{
    /// <summary>Creates a use case ("UseCase20") on the diagram, in a subject or in a package.</summary>
    internal class CreateUsecaseAction : BaseCreateNodeAction
    {
        public CreateUsecaseAction(AbstractAction.ActionInitializer initializer, string linkActionId)
            : base(initializer, "UseCase20", null, linkActionId)
        {
        }
    }
}
