/*
 * Creates an enum through the base action. When the new element's language is vbnet, it also adds
 * one child of the registered class childReg. A veto while adding that child is swallowed, so the
 * returned result reflects only the base creation.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateEnumAction : BaseCreateCodeElementAction
  {
    /// <summary>
    /// Registered class of the child added to vbnet enums; set once in the constructor.
    /// </summary>
    private String myChildReg;

    public CreateEnumAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, String regClass, String childReg)
      : base(initializer, regClass)
    {
      myChildReg = childReg;
    }

    public override bool Apply(IActionContext context)
    {
      bool result = base.Apply(context);
      try
      {
        if (CreatedEntity != null && ((PropertyMap)((Entity)CreatedEntity)).getPropertyValue("$language") == "vbnet")
        {
          ((Container)this.CreatedEntity).createChildEntity(myChildReg, null);
        }
      }
      catch (VetoException) { }
      return result;
    }
  }
}
