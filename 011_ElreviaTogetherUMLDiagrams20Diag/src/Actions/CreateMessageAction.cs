/*
 * Decides which elements may start and end a message, then builds the message in the interaction
 * model. CanAcceptSource climbs through mounting regions to a lifeline or execution.
 * CanAcceptDestination reads the source from the context's Source parameter and dispatches on the
 * destination and source metaclasses; two private helpers follow chains of send invocations upward
 * for this. Apply resolves the participants, reads optional before-anchors from the template and
 * hands them to the model helper.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class CreateMessageAction : BaseCreateLinkAction
	{
		public CreateMessageAction(ActionInitializer initializer)
			: base(initializer, "SD20_Message")
		{
		}

public override bool CanAcceptSource(IActionContext objContext, Element objParticipant)
{
    Entity entity = ModelSearchHelper.GetEntity(objParticipant);

    // Each mounting region that does not belong to an interaction use is replaced by its parent,
    // so a region is accepted through a lifeline or execution above it. Any other metaclass ends
    // the loop with false.
    while (true)
    {
        string meta = entity.getUniqueName().getMetaclass();

        // check traditional types
        if ("SD20_Lifeline".Equals(meta) || "SD20_ExecutionSpecification".Equals(meta))
        {
            return true;
        }
        // check interaction operand
        else if ("SD20_Int_MountingRegion".Equals(meta))
        {
            Entity frame = InteractionModelHelper.GetFrameForMountingRegion(entity);
            if ("SD20_InteractionUse".Equals(frame.getUniqueName().getMetaclass()))
            {
                return false;
            }
            entity = entity.getParent();
        }
        else
        {
            break;
        }
    }
    return false;
}

public override bool CanAcceptDestination(IActionContext objContext, Element objParticipant)
{
    // The source comes from the Source parameter. Destination is the fallback when objParticipant
    // yields no entity, and the base rule decides when neither does.
    Entity source = GetEntity(objContext.GetParameter("Source") as Element);
    string sourceMeta = source.getUniqueName().getMetaclass();

    Entity destination = GetEntity(objParticipant);
    if (destination == null)
    {
        destination = GetEntity(objContext.GetParameter("Destination") as Element);
    }

    if (destination == null)
    {
        return base.CanAcceptDestination(objContext, objParticipant);
    }

    string destinationMeta = destination.getUniqueName().getMetaclass();

    // destinationFrame is the nearest mounting region found from the source, and
    // destinationFrameFrame is the frame that owns it. Both stay null when no region is found.
    Entity destinationFrame = ModelSearchHelper.FindParentByMetaclass(source, "SD20_Int_MountingRegion", true);
    Entity destinationFrameFrame = destinationFrame != null ? InteractionModelHelper.GetFrameForMountingRegion(destinationFrame) : null;

    switch (destinationMeta)
    {
        case "SD20_Lifeline":
            switch (sourceMeta)
            {
                case "SD20_Lifeline":
                    return true;

                case "SD20_Int_MountingRegion":
                    // A message from a region may go to any lifeline that the region's frame is
                    // not tied to.
                    return !InteractionModelHelper.IsFrameTiedTo(destinationFrameFrame, destination);

                case "SD20_ExecutionSpecification":
                    if (destinationFrame != null)
                    {
                        return !InteractionModelHelper.IsFrameTiedTo(destinationFrameFrame, destination);
                    }
                    else
                    {
                        return IsLifelineApplicableDestination(destination, source);
                    }
                default:
                    return true;
            }
        case "SD20_ExecutionSpecification":
            return source == destination;

        case "SD20_Int_InvocationSpecification":
            {
                // Found invocations are refused; any other invocation must lie on the source's own
                // chain of send invocations.
                if (InteractionModelHelper.IsFoundInvocation(destination))
                {
                    return false;
                }
                else
                {
                    return IsInvocationApplicableDestination(source, destination);
                }
            }

        case "SD20_Int_MountingRegion":
            {
                if (destinationFrame == null)
                {
                    return false;
                }
                Entity destinationFrameFrame2 = InteractionModelHelper.GetFrameForMountingRegion(destination);
                // The destination region must share the source region's frame, or the two frames
                // must be nested as IsNested decides.
                if (destinationFrameFrame != destinationFrameFrame2 && !InteractionModelHelper.IsNested(destinationFrameFrame, destinationFrameFrame2))
                {
                    return false;
                }

                if ("SD20_ExecutionSpecification".Equals(sourceMeta))
                {
                    // An execution cannot target the region nearest above it.
                    if (destinationFrame == destination)
                    {
                        return false;
                    }
						else
						{
							if (InteractionModelHelper.NeedsToBeAsynchCorrected(source, destination))
							{
								// Check that there is a Lifeline among parents
								Entity parent = InteractionModelHelper.FindFirstParent(destination, "SD20_Lifeline", "SD20_ExecutionSpecification", "SD20_Int_InvocationSpecification");
								if (!"SD20_Lifeline".Equals(parent.getUniqueName().getMetaclass()))
								{
									return false;
								}
							}
						}
				}
				return true;
            }
        default:
            return false;
    }
}

		/// <summary>
		/// Walks from an execution up through its callers. It returns false as soon as the
		/// execution it has reached sits on the target lifeline, and true once it meets a chain
		/// execution or an asynchronous send invocation. Example: E2 on lifeline B was called
		/// synchronously from E1 on A. A message from E2 to A climbs to E1, which lies on A, so it
		/// is refused.
		/// </summary>
		private bool IsLifelineApplicableDestination(Entity lifeline, Entity execution)
		{
			while (true)
			{
				if (lifeline == ModelSearchHelper.FindParentByMetaclass(execution, "SD20_Lifeline", false))
				{
					return false;
				}

				if (InteractionModelHelper.IsChainExecution(execution))
				{
					return true;
				}

				Entity invocation = InteractionModelHelper.GetSendInvocation(execution);
				if (InteractionModelHelper.IsAsynchronous(invocation))
				{
					return true;
				}

				execution = ModelSearchHelper.FindParentByMetaclass(invocation, "SD20_ExecutionSpecification");
			}
		}

		/// <summary>
		/// Accepts the invocation only if it is one of the send invocations met while climbing from
		/// the source execution through its callers. A lifeline source, a region with no enclosing
		/// execution, or a pair that needs asynchronous correction is refused at once.
		/// </summary>
		private bool IsInvocationApplicableDestination(Entity source, Entity invocation)
		{
			Entity execution = source;
			string sourceMeta = source.getUniqueName().getMetaclass();
			if ("SD20_Lifeline".Equals(sourceMeta))
			{
				return false;
			}

			if ("SD20_Int_MountingRegion".Equals(sourceMeta))
			{
				Entity anExecution = ModelSearchHelper.FindParentByMetaclass(source, "SD20_ExecutionSpecification");
				if (anExecution == null)
				{
					return false;
				}
				
				execution = anExecution;
			}

			if (InteractionModelHelper.NeedsToBeAsynchCorrected(execution, invocation))
			{
				return false;
			}

			Entity sendInvocation = null;
			while (true)
			{
				sendInvocation = InteractionModelHelper.GetSendInvocation(execution);
				if (invocation == sendInvocation)
				{
					return true;
				}

				// The climb moves to the owner of the send invocation and stops once that owner is
				// not an execution.
				execution = sendInvocation.getParent();
				if (!"SD20_ExecutionSpecification".Equals(execution.getUniqueName().getMetaclass()))
				{
					break;
				}
			}

			// lifeline is reached - no links to go there
			return false;
		}

		public override bool Apply(IActionContext context)
		{
			CreatedEntity = null;
			CreatedReference = null;

			Entity diagramEntity;
			Reference sourceRef;
			Reference destinationRef;
			Reference interactionRef;
			ResolveLinkParticipants(context, out diagramEntity, out sourceRef, out destinationRef, out interactionRef);

			Entity interaction = interactionRef.getEntity();
			string sourceMeta = diagramEntity.getUniqueName().getMetaclass();
			
			Entity sourceAnchor = null;
			Entity destinationAnchor = null;
			if (context.Template != null)
			{
				// The anchors are optional template entries. Without a template, or with values
				// that are not entities, they stay null.
				sourceAnchor = context.Template.getObjectPropertyValue("message_source_before_anchor") as Entity;
				destinationAnchor = context.Template.getObjectPropertyValue("message_destination_before_anchor") as Entity;
			}
		
			// Every branch below picks the diagram entity itself as the source end; the comments
			// only mark which kind of element it is.
			Entity sourcMost;
			if ("SD20_Lifeline".Equals(sourceMeta))
			{
				// hookup link with a lifeline
				sourcMost = diagramEntity;
			}
			else
				if ("SD20_Int_MountingRegion".Equals(sourceMeta))
				{
					Entity baseExec = ModelSearchHelper.FindParentByMetaclass(diagramEntity, "SD20_ExecutionSpecification");
					if (baseExec == null)
					{
						// Mounting Region is a Lifeline element
						sourcMost = diagramEntity;
					}
					else
					{
						// Mounting Region is an InteractionOperand element
						sourcMost = diagramEntity;
					}
				}
				else
				{
					// the other case
					sourcMost= diagramEntity;
				}

			Entity callEvent = null;
			Entity sendAction = null;
			CreatedEntity = InteractionModelHelper.CreateMessage(sourcMost, interaction, 
				sourceAnchor, destinationAnchor, out sendAction, out callEvent);

			// CreatedEntity is assigned regardless of the outcome; success is judged only by the
			// send action and call event outputs.
			return sendAction != null && callEvent != null;
		}
	}
}
