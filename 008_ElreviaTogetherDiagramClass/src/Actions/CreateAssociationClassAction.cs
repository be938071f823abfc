/*
 * Creates an association class, then renames it to the first name of the form AssociationClassN (N
 * from 1 to 100) that the model accepts, and places the element at the far end of its connector on
 * the diagram. The base Apply does the creation from the "$name" put into the context. Everything
 * after it works on CreatedEntity and is skipped when nothing was created. The rename runs with
 * file renaming switched on through the SciPolicyService. The placement step needs context.Diagram
 * to be non-null.
 */
using System;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.SciService;

namespace Elrevia.Together.DiagramClass.Actions
{
  class CreateAssociationClassAction : BaseCreateCodeElementAction
  {
    private static readonly string DEFAULT_NAME = "AssociationClass";
    /// <summary>
    /// Caps the name search: AssociationClass1 through AssociationClass100 are tried, and if every
    /// one is refused the element keeps the name it was created with.
    /// </summary>
    private const Int32 ATTEMPT_LIMIT = 100;
    public CreateAssociationClassAction(
     Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, string linkActionId)
      : base(initializer, "rc:AssociationClass", linkActionId)
    {
    }

    public CreateAssociationClassAction(
      Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer, "rc:AssociationClass")
    {
    }

    public override bool Apply(IActionContext context)
    {
      // DEFAULT_NAME + 1 is string concatenation, giving "AssociationClass1" as the name the base
      // action creates the element with.
      this.AddElementPropertyToContext(context, "$name", DEFAULT_NAME + 1);
      bool result = base.Apply(context);
      if (this.CreatedEntity != null)
      {
        Int32 attemptsCount = 0;
        bool differentName = false;
        // VetoException occured if Diagram package already had class with same name (or another element with same name)
        while (!differentName && attemptsCount < ATTEMPT_LIMIT)
        {
          attemptsCount++;
          try
          {
            // attemptsCount is incremented before this check, so the first candidate is again
            // AssociationClass1. A veto counts as a refusal and the loop moves on to the next
            // number.
            differentName = ((PropertyMap)this.CreatedEntity).canSetPropertyValue("$name", DEFAULT_NAME + attemptsCount);
          }
          catch (VetoException) { }
        }
        if (differentName)
        {
          SciPolicyService sciPolicyService = (SciPolicyService)ServiceProvider.Instance.GetService(typeof(SciPolicyService));
          SciHelper.setSciPolicy(this.CreatedEntity);
          // File renaming is switched on only for the setPropertyValue call below and switched off
          // again right after it.
          sciPolicyService.disableFileRename(false);
          ((PropertyMap)this.CreatedEntity).setPropertyValue("$name", DEFAULT_NAME + attemptsCount);
          sciPolicyService.disableFileRename(true);
        }
        ReferenceCollection diagram = context.Diagram;
        if (diagram != null)
        {
          EntityEnumeration children = ((Container)this.CreatedEntity).childEntities();
          while (children.hasMoreElements())
          {
            Entity connector = children.next();
            // Only the first connector child of metaclass AssociationClassConnectorAspect that has
            // a destination is used; the break below stops the search once it is placed.
            if ("AssociationClassConnectorAspect" == connector.getUniqueName().getMetaclass() && ((Elrevia.Together.OpenAPI3.Model.Elements.Link)connector).Destination != null)
            {
              Rectangle bounds = Rectangle.Empty;
              object obj = context.GetParameter("$bounds");
              if (obj is Rectangle)
              {
                bounds = (Rectangle)obj;
              }
              // Places the destination's reference 200 units right of the "$bounds" rectangle.
              // With no Rectangle in the context, bounds start as Rectangle.Empty, so the
              // reference gets X 200, Y 0 and zero size.
              bounds.Offset(200, 0);
              Elrevia.Together.OpenAPI3.Model.Elements.Reference childRef = this.CreateReference(
                 ((Elrevia.Together.OpenAPI3.Model.Elements.Link)connector).Destination as Entity,
                 context.Subject as Elrevia.Together.OpenAPI3.Model.Elements.Reference);
              SetBoundsForCreatedReference(childRef, bounds);
              break;
            }
          }
        }
      }
      return result;
    }
  }
}
