/*
 * Creates an execution specification node in interaction diagrams, checks where it may be placed,
 * and then completes the model around it. IsApplicable hides the action from the context menu of
 * communication diagrams. CanApply rejects invocation specifications and the mounting regions of
 * interaction uses. Apply lets the base class create the node, then passes the new entity to a
 * helper chosen by its parent's metaclass, and that helper reports a paired invocation.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class CreateExecutionOccurenceAction : BaseCreateNodeAction
	{
		public CreateExecutionOccurenceAction(ActionInitializer initializer)
			: this(initializer, null)
		{
		}

		public CreateExecutionOccurenceAction(ActionInitializer initializer, string linkActionId)
			: base(initializer, "SD20_ExecutionSpecification", null, linkActionId)
		{
		}

		public override bool IsApplicable(IActionContext objContext)
		{
			// Only context-menu use on a communication diagram is excluded; other use areas on
			// that diagram still pass whenever the base check does.
			return base.IsApplicable(objContext) && (objContext.UseArea != ActionUseArea.ActionUseArea_ContextMenu || !"CommunicationDiagram20".Equals(objContext.DiagramRegistrationClass));
		}

public override bool CanApply(IActionContext objContext)
{
    if (!base.CanApply(objContext))
    {
        return false;
    }
    Entity subject = GetRealSubject(objContext);
    string metaclass = subject.getUniqueName().getMetaclass();
    if ("SD20_Int_MountingRegion".Equals(metaclass))
    {
        Entity frame = InteractionModelHelper.GetFrameForMountingRegion(subject);
        string frameMetaclass = frame.getUniqueName().getMetaclass();
        if ("SD20_InteractionUse".Equals(frameMetaclass))
        {
            return false;
        }
        if ("SD20_InteractionOperand".Equals(frameMetaclass) || "SD20_CombinedFragment".Equals(frameMetaclass))
        {
            // Check that there is a Lifeline among parents
            Entity parent = InteractionModelHelper.FindFirstParent(subject, "SD20_Lifeline", 
                "SD20_Int_InvocationSpecification", "SD20_ExecutionSpecification");
            // The search stops at the first lifeline, invocation or execution above the region, so
            // a region nested under an execution or invocation is refused even when a lifeline
            // lies further up.
            if (!"SD20_Lifeline".Equals(parent.getUniqueName().getMetaclass()))
            {
                return false;
            }
        }
    }
    else if ("SD20_Int_InvocationSpecification".Equals(metaclass))
    {
        return false;
    }
    return true;
}

		public override bool Apply(IActionContext context)
		{
			bool result = base.Apply(context);
			if (result && CreatedEntity != null)
			{
				Entity parent = CreatedEntity.getParent();
				Entity invocation = null;

				if ("SD20_Lifeline".Equals(parent.getUniqueName().getMetaclass()))
				{
					InteractionModelHelper.AfterCreateExecutionOnLifeline(CreatedEntity, out invocation);
				}
				else
					if ("SD20_Int_MountingRegion".Equals(parent.getUniqueName().getMetaclass()))
					{
						InteractionModelHelper.AfterCreateExecutionOnMountingReg(CreatedEntity, out invocation);
					}

				// Success now depends on a helper yielding an invocation. If the parent is neither
				// a lifeline nor a mounting region, invocation stays null and Apply returns false
				// even though the node was created.
				result = invocation != null;
			}

			return result;
		}
	}
}
