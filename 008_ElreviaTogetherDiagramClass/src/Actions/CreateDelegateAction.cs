/*
 * Delegate creation action that, before the base action runs, marks the new delegate as a
 * subroutine when its real parent's language is vbnet or delphi. Every constructor chains down to
 * the three-argument form, defaulting the registered class to "rc:Delegate" and the link action id
 * to null.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateDelegateAction : CreateDelegateActionBase
  {
    public CreateDelegateAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : this(initializer, "rc:Delegate")
    {}

    public CreateDelegateAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, String regClass)
      : this(initializer, regClass, null)
    {}

    public CreateDelegateAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, String regClass, String linkActionId)
      : base(initializer, regClass, linkActionId)
    {
    }

    protected override void PrepareContext(IActionContext context)
    {
      base.PrepareContext(context);
      // With no real parent the language check is skipped, and the delegate is created without the
      // subroutine flag.
      Entity realParent = this.GetRealParent(context);
      if (realParent != null)
      {
        String propertyValue = ((PropertyMap) realParent).getPropertyValue("$language");
        if (propertyValue == "vbnet" || propertyValue == "delphi")
        {
          this.AddElementPropertyToContext(context, "$issubroutine", bool.TrueString);
        }
      }
    }
  }
}
