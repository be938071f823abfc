/*
 * Member creation action that makes the members it creates public by default.
 */
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateMemberAction : BaseCreateMemberAction
  {
    public CreateMemberAction(AbstractAction.ActionInitializer initializer, string metaclass)
      : base(initializer, metaclass)
    {
    }

    public override bool Apply(IActionContext context)
    {
      // The visibility goes into the context before base.Apply, so the base action sees it when
      // creating the member. InsertConstructorAction, which does not override Apply, inherits this
      // default.
      AddElementPropertyToContext(context, "@visibility", "public");
      return base.Apply(context);
    }
  }
}
