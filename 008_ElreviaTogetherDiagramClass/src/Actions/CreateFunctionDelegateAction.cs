/*
 * Delegate creation action that adds nothing to CreateDelegateActionBase, so it follows that
 * base's package-or-project rule. Unlike CreateDelegateAction it never sets the subroutine flag.
 * The one-argument constructor uses "rc:Delegate" as the registered class.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateFunctionDelegateAction : CreateDelegateActionBase
  {
    public CreateFunctionDelegateAction(
      Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    public CreateFunctionDelegateAction(
      Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, string regClass)
      : base(initializer, regClass)
    {
    }

  }
}
