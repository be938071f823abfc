/*
 * Creates a struct through the base action and, for vbnet structs, adds one attribute to the new
 * element. The attribute's properties travel in a Hashtable stored on an entity template under
 * "ElementProperties", and that template is passed to createChildEntity.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.DiagramClass.Actions
{
  public class CreateStructAction : BaseCreateCodeElementAction
  {
    public CreateStructAction(AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:Struct")
    {
    }

    public CreateStructAction(AbstractAction.ActionInitializer initializer, String regClass)
      : base(initializer, regClass)
    {
    }

    public override bool Apply(IActionContext context)
    {
      bool result = base.Apply(context);
      if (CreatedEntity != null && ((PropertyMap)((Entity)CreatedEntity)).getPropertyValue("$language") == "vbnet")
      {
        Entity template = ModelAccess.getInstance().createEntityTemplate();
        Hashtable hash = new Hashtable();
        ((Entity)template).setObjectPropertyValue("ElementProperties", hash);
        // Makes the added attribute public.
        hash["@visibility"] = "public";
        // A veto from the model leaves the struct without the attribute, while Apply still returns
        // the base result.
        try
        {
          ((Container)this.CreatedEntity).createChildEntity("rc:Attribute", template);
        }
        catch (VetoException) { }
      }
      return result;
    }
  }
}
