/*
 * Creates a mounting link that ties a combined fragment or interaction use frame to a lifeline,
 * execution specification, invocation specification or mounting region. CanAcceptSource restricts
 * the source end. CanAcceptDestination restricts the destination end and rejects targets the frame
 * is already tied to. Apply resolves the participants and calls InteractionModelHelper.TieFrame
 * with any anchor stored on the template. It then adds a diagram reference for the new link,
 * placed at the last point of the drag.
 */
using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.Diagram.Basics.Actions;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
    class TieFrameAction : BaseCreateLinkAction
    {
        /// <summary>
        /// The link metaclass is handed to the base class, which creates and resolves the link
        /// participants.
        /// </summary>
        public TieFrameAction(AbstractAction.ActionInitializer initializer) : base(initializer, "SD20_Int_MountingLink")
        {
        }

        /// <summary>
        /// Only frames whose metaclass is SD20_CombinedFragment or SD20_InteractionUse may start
        /// the link.
        /// </summary>
        public override bool CanAcceptSource(IActionContext objContext, Element objParticipant)
        {
            string metaclass = objParticipant.getUniqueName().getMetaclass();
            if ("SD20_CombinedFragment".Equals(metaclass) || "SD20_InteractionUse".Equals(metaclass))
            {
                return true;
            }
            return false;
        }

        public override bool CanAcceptDestination(IActionContext objContext, Element objParticipant)
        {
            string metaclass = objParticipant.getUniqueName().getMetaclass();
            if ("SD20_Lifeline".Equals(metaclass) || ("SD20_ExecutionSpecification".Equals(metaclass)) || "SD20_Int_InvocationSpecification".Equals(metaclass))
            {
                Entity subject = ModelSearchHelper.GetEntity(objContext.Subject);
                // When the action runs from the model view context menu, the already-tied check is
                // skipped and any such destination is accepted.
                if (objContext.UseArea == ActionUseArea.InModelViewContextMenu)
                {
                    return true;
                }
                // Tying a frame to an element it is already tied to is refused.
                return (!InteractionModelHelper.IsFrameTiedTo(subject, ModelSearchHelper.GetEntity(objParticipant)));
            }
            // A mounting region is accepted only if the frame is not yet tied to it and IsNested
            // holds for the frame and the frame that owns the region.
            if ("SD20_Int_MountingRegion".Equals(metaclass))
            {
                Entity frame = ModelSearchHelper.GetEntity(objContext.Subject);
                if (!InteractionModelHelper.IsFrameTiedTo(frame, ModelSearchHelper.GetEntity(objParticipant))
                    && InteractionModelHelper.IsNested(frame, InteractionModelHelper.GetFrameForMountingRegion(ModelSearchHelper.GetEntity(objParticipant))))
                {
                    return true;
                }
            }

            return false;
        }



        public override bool Apply(IActionContext context)
        {

            Entity frame;
            Reference sourceRef, destRef, viewedLinkRef;
            base.ResolveLinkParticipants(context, out frame, out sourceRef, out destRef, out viewedLinkRef);

            // The anchor comes from the template's "message_destination_before_anchor" property
            // and is null if that value is not an Entity.
            Entity anchor = (context.Template as Element).getObjectPropertyValue("message_destination_before_anchor") as Entity;

            Entity createdLink = InteractionModelHelper.TieFrame(frame, viewedLinkRef.getEntity(), anchor, true, true);

            // "$points" holds the pointer path as Point values; only the last one is used. For the
            // points (10,20) and (40,80), the link bounds become a zero-size rectangle at (40,80).
            IList ptsAsObj = context.GetParameter("$points") as IList;
            // Without points the bounds stay Rectangle.Empty.
            Rectangle linkBounds = Rectangle.Empty;

            if (ptsAsObj != null)
            {
                Point position = (Point)ptsAsObj[ptsAsObj.Count - 1];
                linkBounds = new Rectangle(position, Size.Empty);
            }
            // If TieFrame created nothing, the method fails before any diagram reference is made.
            if (createdLink == null)
            {
                return false;
            }
            // The reference is created in the diagram reference of the link's parent.
            Reference createdLinkRef = this.CreateReference(createdLink, context.Diagram.FindReferenceForOrigin(createdLink.getParent()));
            base.SetBoundsForCreatedReference(createdLinkRef, linkBounds);

            // The link is known to be non-null here, so this always returns true.
            return (createdLink != null);

        }
    }
}
