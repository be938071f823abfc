/*
 * Creates an association link carrying the stereotype "communicate", which Apply adds to the
 * action context before the base class creates the link.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    internal class CreateComminicatesLinkAction : BaseCreateLinkAction
    {
        public CreateComminicatesLinkAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:design:AssociationLink")
        {
            // nothing
        }

        public override bool Apply(IActionContext context)
        {
            base.AddElementPropertyToContext(context, "@stereotype", "communicate");
            return base.Apply(context);
        }
    }
}
