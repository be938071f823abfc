/*
 * Shared base for delegate creation actions that allows creation only inside a package or project.
 * CanApply picks the container: the subject itself when it is a Project or Package, otherwise a
 * Package or Project ancestor found by ModelSearchHelper. If that container is a Project whose
 * language is vbnet or delphi, creation is refused. A Package container is accepted whatever its
 * language.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Actions
{
  public abstract class CreateDelegateActionBase : BaseCreateCodeElementAction
  {
    protected CreateDelegateActionBase(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : this(initializer, "rc:Delegate")
    { }

    protected CreateDelegateActionBase(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, String regClass)
      : this(initializer, regClass, null)
    { }

    protected CreateDelegateActionBase(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, String regClass, String linkActionId)
      : base(initializer, regClass, linkActionId)
    {
    }

    public override bool CanApply(IActionContext context)
    {
      bool can = false;
      if (base.CanApply(context))
      {
        Entity realSubject = base.GetRealSubject(context);
        if (realSubject != null)
        {
          Entity parent = null;
          string metaclass = realSubject.getUniqueName().getMetaclass();
          switch (metaclass)
          {
            case "Project":
            case "Package":
              parent = realSubject;
              break;
            default:
              parent = ModelSearchHelper.FindParentByMetaclass(realSubject, "Package", "Project");
              break;
          }
          // A missing container leaves can false.
          if (parent != null)
          {
            can = true;
            if (parent.getUniqueName().getMetaclass() == "Project")
            {
              string propValue = ((PropertyMap)parent).getPropertyValue("$language");
              // Example: a Project with $language "vbnet" gives can = false; a null or any other
              // value gives true.
              can = !"vbnet".Equals(propValue) && !"delphi".Equals(propValue);
            }
          }
        }
      }
      return can;
    }
  }
}
