/*
 * Creates a message link between lifelines on a communication diagram. The accept checks allow
 * only a lifeline as the start, and either a lifeline or no participant as the end. Apply resolves
 * the participants from the context and moves the source to the helper's last appropriate message
 * source. It wraps a lifeline or mounting-region source in a new execution before creating the
 * message through InteractionModelHelper.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Actions
{
    internal sealed class CreateMessageAction : BaseCreateLinkAction
    {
        public CreateMessageAction(AbstractAction.ActionInitializer initializer) :
            base(initializer, "SD20_Message")
        {
        }

        public override bool CanAcceptSource(IActionContext objContext, Element objParticipant)
        {
            // Only the metaclass part of the unique name is compared, case-sensitively, so any
            // kind other than exactly "SD20_Lifeline" is rejected as a source.
            string meta = objParticipant.getUniqueName().getMetaclass();
            if("SD20_Lifeline".Equals(meta))
            {
                return true;
            }
            return false;
        }

        public override bool CanAcceptDestination(IActionContext objContext, Element objParticipant)
        {
            // A null participant passes the destination check, so the check succeeds while no end
            // element is given.
            if(objParticipant == null)
            {
                return true;
            }
            string meta = objParticipant.getUniqueName().getMetaclass();
            if("SD20_Lifeline".Equals(meta))
            {
                return true;
            }
            return false;
        }

        public override bool Apply(IActionContext context)
        {
            Elrevia.Together.OpenAPI3.Model.Elements.Entity source;
            Elrevia.Together.OpenAPI3.Model.Elements.Reference linkRef;
            Elrevia.Together.OpenAPI3.Model.Elements.Reference sourceRef;
            Elrevia.Together.OpenAPI3.Model.Elements.Reference destinationRef;
            this.ResolveLinkParticipants(context, out source, out linkRef, out sourceRef, out destinationRef);

            Elrevia.Together.OpenAPI3.Model.Elements.Entity destination = destinationRef.getEntity();

            Elrevia.Together.OpenAPI3.Model.Elements.Entity newMsgSource = null;

            //get the last appropriate source
            source = InteractionModelHelper.GetLastAppropriateMessageSource(source);

            // The metaclass of the adjusted source picks the branch: for a lifeline or a mounting
            // region a new execution is created and its first out value becomes the message
            // source; any other kind is used unchanged.
            string metaclassName = source.getUniqueName().getMetaclass();
            if("SD20_Lifeline".Equals(metaclassName))
            {
                //we create an execution occurence source
                Elrevia.Together.OpenAPI3.Model.Elements.Entity target = null;
                // The second out value of each execution helper is not used here; only
                // newMsgSource feeds CreateMessage.
                InteractionModelHelper.CreateExecutionOnLifeline(source,
                                                                 null,
                                                                 out newMsgSource,
                                                                 out target);
            }
            else if("SD20_Int_MountingRegion".Equals(metaclassName))
            {
                Elrevia.Together.OpenAPI3.Model.Elements.Entity occurence = null;
                InteractionModelHelper.CreateExecutionOnMountingReg(source,
                                                                    null,
                                                                    out newMsgSource,
                                                                    out occurence);
            }
            else
            {
                newMsgSource = source;
            }


            Elrevia.Together.OpenAPI3.Model.Elements.Entity occSource = null;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity occDestination = null;

            InteractionModelHelper.CreateMessage(
                newMsgSource,
                destination,
                null,
                null,
                out occDestination,
                out occSource);


            // Success needs both out values from CreateMessage to be set; if either is null the
            // action reports failure.
            return ((occSource !=null) && (occDestination != null));
        }
    }
}
