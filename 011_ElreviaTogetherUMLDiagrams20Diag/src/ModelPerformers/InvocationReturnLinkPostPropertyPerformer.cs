/*
 * Runs after an invocation's return link changes. The receive execution and the invocation message
 * are looked up first. A null new value then deletes the return. Finally both entities drop their
 * cached "sd20_reply_message_exists" so it is recomputed.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class InvocationReturnLinkPostPropertyPerformer : BasicPostPropertyPerformer
    {
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            Entity invocationReturn = ModelSearchHelper.GetEntity(element);
            // Both lookups run before the return may be deleted below, so their caches can still
            // be reached afterwards.
            Entity receiveExecution = InteractionModelHelper.GetReceiveExecution(invocationReturn);
            Entity invocationMessage = InteractionModelHelper.GetInvocationMessage(invocationReturn);

            if (newValue == null)
            {
                InteractionModelHelper.DeleteReturn(invocationReturn);
            }

            if (receiveExecution != null)
            {
                ((PropertyCache)receiveExecution).ClearPropertyCache("sd20_reply_message_exists");
            }

            if (invocationMessage != null)
            {
                ((PropertyCache)invocationMessage).ClearPropertyCache("sd20_reply_message_exists");
            }
        }
    }
}
