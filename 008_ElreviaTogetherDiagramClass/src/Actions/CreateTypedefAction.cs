/*
 * Typedef creation action registered under "rc:Typedef". Its CanApply override only defers to the
 * base, so applicability is decided entirely by the base action. The only constructor fixes the
 * registered class.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateTypedefAction : BaseCreateCodeElementAction
  {
    public CreateTypedefAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:Typedef")
    {
    }

    public override bool CanApply(IActionContext context)
    {
      return base.CanApply(context);
    }
  }
}
