/*
 * Creates an operation flagged as a subroutine and, for delphi subjects, relabels the action as a
 * procedure. PrepareContext adds "$issubroutine" = "True" after the base preparation, so each
 * element this action creates carries the flag. GetUIDescriptor keeps the base descriptor and
 * changes only its name text.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateProcAction : BaseCreateCodeElementAction
  {
    public CreateProcAction(AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:Operation")
    {
    }

    public CreateProcAction(AbstractAction.ActionInitializer initializer, String regClass)
      : base(initializer, regClass)
    {
    }

    protected override void PrepareContext(IActionContext context)
    {
      base.PrepareContext(context);
      this.AddElementPropertyToContext(context, "$issubroutine", bool.TrueString);
    }

    public override IActionUIDescriptor GetUIDescriptor(IActionContext context)
    {
      // Only ActionUIDescriptor results pass the as-cast; any other descriptor becomes null, and
      // null is what the method returns.
      IActionUIDescriptor descriptor = base.GetUIDescriptor(context) as ActionUIDescriptor;
      if (descriptor is ActionUIDescriptor)
      {
        Entity subject = this.GetRealSubject(context);
        if(subject!=null)
        {
          string language = ((PropertyMap)subject).getPropertyValue("$language");
          // Only the language "delphi" swaps the label, to the text_create_procedure resource;
          // other languages keep the base name.
          if ("delphi" == language)
          {
            ((ActionUIDescriptor)descriptor).SetUIResourceText(ActionUIResource.Name, "text_create_procedure", Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider());
            }
        }
      }
      return descriptor;
    }
  }
}
