/*
 * Module creation action that is offered only where the enclosing container's language is vbnet or
 * delphi. IsApplicable uses the subject itself when it is a Project or Package, and otherwise
 * searches for a Package ancestor. The language comes from that container's $language property.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateModuleAction : BaseCreateCodeElementAction
  {
    public CreateModuleAction(AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:Module")
    {
    }

    public CreateModuleAction(AbstractAction.ActionInitializer initializer, String regClass)
      : base(initializer, regClass)
    {
    }

    public override bool IsApplicable(IActionContext context)
    {
      bool result = false;
      if (base.IsApplicable(context))
      {
        Entity realSubject = this.GetRealSubject(context);
        if (realSubject != null)
        {
          Entity parent = null;
          String metaclass = realSubject.getUniqueName().getMetaclass();
          switch (metaclass)
          {
            case "Project":
            case "Package":
              parent = realSubject;
              break;
            default:
              // Only Package is searched for here, not Project. When the search yields no parent,
              // result stays false.
              parent = ModelSearchHelper.FindParentByMetaclass(realSubject, "Package");
              break;
          }
          if (parent != null)
          {
            // Example: a container with $language "delphi" gives true; "vbnet" also gives true;
            // any other value or null gives false.
            result = "vbnet".Equals(((PropertyMap)parent).getPropertyValue("$language")) || "delphi".Equals(((PropertyMap)parent).getPropertyValue("$language"));
          }
        }
      }
      return result;
    }
  }
}
