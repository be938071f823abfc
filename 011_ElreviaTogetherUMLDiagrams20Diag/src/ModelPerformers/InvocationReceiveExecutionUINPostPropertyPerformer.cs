/*
 * Runs after an invocation's receive-execution UIN is set. It marks the execution named by the new
 * value with the invocation's UIN as its message source and pushes the invocation update to the
 * model. It then makes sure a communication exists between the lifelines holding the two entities.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class InvocationReceiveExecutionUINPostPropertyPerformer : BasicPostPropertyPerformer
    {
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            Entity invocation = ModelSearchHelper.GetEntity(element);
            Entity execution = element.getModel().findElement(newValue) as Entity;
            InteractionModelHelper.SetMessageSourceUIN(execution, invocation.getUniqueName().getUin());
            invocation.getModel().updateEntity(invocation);

            CreateCommunication(invocation, execution);
        }

        private void CreateCommunication(Entity invocation, Entity execution)
        {
			// If the invocation has no lifeline ancestor, nothing is created; an existing
			// communication between the two lifelines is reused rather than duplicated.
			Entity invLifeline = ModelSearchHelper.FindParentByMetaclass(invocation, "SD20_Lifeline");
			if (invLifeline != null) 
			{
				Entity execLifeline = ModelSearchHelper.FindParentByMetaclass(execution, "SD20_Lifeline");
				if (InteractionModelHelper.GetCommunication(invLifeline, execLifeline) == null) 
					InteractionModelHelper.CreateCommunication(invLifeline, execLifeline);
			}
        }
    }
}
