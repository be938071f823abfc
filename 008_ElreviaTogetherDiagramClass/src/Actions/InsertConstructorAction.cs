/*
 * Constructor insertion action built on CreateMemberAction. It uses "rc:Operation" by default, so
 * new constructors are public, and it is withheld inside modules.
 */
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  internal class InsertConstructorAction : CreateMemberAction
  {
    public InsertConstructorAction(AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:Operation")
    {
    }

    /// <summary>
    /// Lets callers use another registered class while keeping the module rule and the public
    /// default.
    /// </summary>
    public InsertConstructorAction(AbstractAction.ActionInitializer initializer, string regClass)
      : base(initializer, regClass)
    {
    }

    public override bool IsApplicable(IActionContext context)
    {
      bool result = false;
      if (base.IsApplicable(context))
      {
        // The module test is made on the parent of GetRealParent's result (the selected
        // constructor's container), and needs that result to exist.
        Entity realParent = this.GetRealParent(context);
        Entity target = realParent != null ? realParent.getParent() : null;
        if (target != null)
        {
          // Example: if the container's parent has meta type "mt:Module" the action is not
          // applicable; any other meta type allows it.
          result = MetaInfoUtils.GetMetaType(target) != "mt:Module";
        }
      }
      return result;
    }
  }
}
