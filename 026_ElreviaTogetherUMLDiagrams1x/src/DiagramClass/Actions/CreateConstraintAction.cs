/*
 * Creates a constraint node, refusing to do so for read-only library elements, and sets the new
 * constraint's body to an empty string after creation.
 */
using System;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    internal class CreateConstraintAction : BaseCreateNodeAction
    {
        public CreateConstraintAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "Constraint")
        {
        }

        public override bool IsApplicable(IActionContext context)
        {
            Entity entity = ModelSearchHelper.GetEntity(context.Subject);

            //class is from library and is readonly then constraint creation is not allowed 
            if (IsLibraryElement(context, entity) && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly")))
            {
                return false;
            }
            // When the subject is not a read-only library element, applicability is left to the
            // base action.
            return base.IsApplicable(context);
        }

        public override bool Apply(IActionContext context)
        {
            bool res = base.Apply(context);
            if (CreatedEntity != null)
            {
                try
                {
                    // A veto on this assignment is ignored; the constraint stays created and the
                    // base result is returned unchanged.
                    CreatedEntity.setPropertyValue("$body", "");
                }
                catch (VetoException e)
                { }
            }

            return res;
        }
    }
}
