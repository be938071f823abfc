/*
 * Offers the constructor-creation action only when the base checks pass and a real subject exists,
 * then runs an overridable extra check that accepts every subject here and that subclasses can
 * tighten. The new element goes directly under the subject, because the parent lookup is
 * overridden to skip the base class's step from a diagram to its owner.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Actions
{
    public class AddConstructorAction : BaseCreateCodeElementAction
    {
        public AddConstructorAction(AbstractAction.ActionInitializer initializer)
            : base(initializer, "rc:Constructor")
        {
        }

        public AddConstructorAction(AbstractAction.ActionInitializer initializer, string regClass)
            : base(initializer, regClass)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            bool result = false;

            if (base.CanApply(context))
            {
                Entity element = GetRealSubject(context);
                if (element != null)
                {
                    result = DoCustomCheck(element);
                }
            }

            return result;
        }

        protected override Entity GetRealParent(IActionContext context)
        {
            return this.GetRealSubject(context);
        }
        
        virtual protected bool DoCustomCheck(Entity objClass)
        {
            return true;
        }
    }
}
