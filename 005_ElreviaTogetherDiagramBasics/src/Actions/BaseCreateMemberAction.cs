/*
 * Adds a new member next to the selected one instead of inside it. CanApply and Apply both climb
 * from the real subject to its parent, so the new element becomes a sibling of the selected
 * feature. ResolveParentReference makes the same step on the diagram side, so the new reference
 * goes into the same container as the selected reference. The action is visible only when the
 * subject's registration class equals the class this action creates.
 */
namespace Elrevia.Together.Diagram.Basics.Actions
{
    using Elrevia.Together.OpenAPI3.Actions;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using ModelElements=Elrevia.Together.OpenAPI3.Model.Elements;

    // Base class for creating feature of classifier
    public class BaseCreateMemberAction :
        BaseCreateNodeAction
    {
        public BaseCreateMemberAction(ActionInitializer initializer, string metaclass) : base(initializer, metaclass)
        {
        }

        public override bool IsApplicable(IActionContext context)
        {
            return !this.IsLibraryElement(context, null) && base.IsApplicable(context);
        }

        public override bool CanApply(IActionContext context)
        {
            bool result = false;
            Entity subject = GetRealSubject(context);
            // Creation is blocked only when $ReadOnly equals bool.TrueString ("True"); any other
            // value, including a missing one, allows it.
            if(subject != null && !bool.TrueString.Equals(subject.getPropertyValue("$ReadOnly")))
            {
                Entity parent = subject.getParent();
                try
                {
                    // A VetoException thrown by the parent's check is caught and leaves result
                    // false.
                    result = parent != null && parent.canCreateChildEntity(this.ElementRegistrationClass, null);
                }
                catch(VetoException)
                {
                }
            }
            return result;
        }

        protected override bool IsVisible(IActionContext context)
        {
            return context.SubjectRegistrationClass == ElementRegistrationClass;
        }

        public override bool Apply(IActionContext context)
        {
            bool result = false;
            Entity subject = GetRealSubject(context);
            Entity parent = subject.getParent();
            if(parent != null)
            {
                result = CreateNode(parent, context);
            }
            return result;
        }

        protected override ModelElements.Reference ResolveParentReference(IActionContext context, ref bool skipLocation)
        {
            ModelElements.Reference result = null;
            // When the subject is not a Reference, null is returned as the parent reference.
            ModelElements.Reference reference = context.Subject as Elrevia.Together.OpenAPI3.Model.Elements.Reference;
            if(reference != null)
            {
                result = reference.getParentReference();
            }
            return result;
        }
    }
}
