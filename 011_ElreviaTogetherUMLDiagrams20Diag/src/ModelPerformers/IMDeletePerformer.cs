using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// IM Delete Performer.
    /// </summary>
    public class IMDeletePerformer : DMDeletePerformer
    {
        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity to delete.</param>
        /// <returns>True if model element was deleted.</returns>
        protected override bool Delete(Entity entity)
        {
            // Mounting regions are flagged with "delete_mounting_region_anyway" before deletion,
            // so their own delete handling lets them go even while their owner is being deleted.
            IList mountingRegions = ModelSearchHelper.FindChildEntitiesByMetaclass(entity, "SD20_Int_MountingRegion");
            foreach (Entity mountingRegion in mountingRegions)
            {
                mountingRegion.setObjectPropertyValue("delete_mounting_region_anyway", true);
                mountingRegion.delete();
            }
            
            // The children are removed first, so the base delete runs on an entity that no longer
            // has mounting regions.
            return base.Delete(entity);
        }
    }

    /// <summary>
    /// Execution Delete Performer.
    /// </summary>
    public class ExecutionDeletePerformer : IMDeletePerformer
    {
        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="execution">The execution to delete.</param>
        /// <returns>True if model element was deleted.</returns>
        protected override bool Delete(Entity execution)
        {
            // Invocation specifications nested in the execution are deleted before the execution
            // itself.
            IList invSpecs = ModelSearchHelper.FindChildEntitiesByMetaclass(execution, "SD20_Int_InvocationSpecification");
            foreach (Entity invSpec in invSpecs)
            {
                invSpec.delete();
            }
            
            Entity sendInvocation = null;
            // The "dont_delete_invocation" flag stops the send invocation from being deleted along
            // with this execution. The invocation is captured before the base delete, because it
            // cannot be found once the execution is gone.
            if (execution.getObjectPropertyValue("dont_delete_invocation") == null)
            {
                sendInvocation = InteractionModelHelper.GetSendInvocation(execution);
            }

            bool result = base.Delete(execution);
            // The send invocation may already have been removed as part of the base delete, so it
            // is checked again before use.
            if (sendInvocation != null && !sendInvocation.isDeleted())
            {
                // The invocation is flagged with "dont_delete_execution" so that its own delete
                // does not come back and try to delete this execution a second time.
                sendInvocation.setObjectPropertyValue("dont_delete_execution", true);
                sendInvocation.delete();
            }

            return result;
        }
    }    
    
    /// <summary>
    /// Performer for paste execution specifiaction in sequence diagram.
    /// </summary>
    public class ExecutionPastePerformer : DMPasteNodePerformer
    {
        /// <summary>
        /// True if standard paste was made.
        /// </summary>
        private bool standardPaste;

        #region Checks

        /// <summary>
        /// Checks if there is specified element in the clipboard.
        /// </summary>
        /// <param name="element">Element to be inserted in copy process.</param>
        /// <param name="template">Template for the model element.</param>
        /// <param name="buffer">The buffer in which copied element is contained.</param>
        /// <param name="container">Future container of the element.</param>
        /// <returns>True if element can be copied to buffer.</returns>
        protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            if (!base.CanCopy(element, container, buffer, template))
            {
                return false;
            }

            // For a non-standard paste into an invocation specification, the send-invocation chain
            // decides whether the move is allowed.
            if (!InteractionModelHelper.IsStandardPaste(template))
            {
                Entity execution = ModelSearchHelper.GetEntity(element);
                string containerMetaclass = container.getUniqueName().getMetaclass();
                if ("SD20_Int_InvocationSpecification".Equals(containerMetaclass))
                {
                    return this.canMoveExecutionInInvocation(execution, container);
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if copy processs is succesful. 
        /// Invocation can't be moved up or down.
        /// </summary>
        /// <param name="element">Element to be inserted in copy process.</param>
        /// <param name="template">Template for the model element.</param>
        /// <param name="container">Future container of the element.</param>
        /// <returns>True if element can be copied to buffer.</returns>
        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            if (!base.CanMove(element, container, template))
            {
                return false;
            }

            // For a non-standard paste, invocation targets and mounting-region targets have their
            // own checks; a lifeline target and every other container are accepted.
            if (!InteractionModelHelper.IsStandardPaste(template))
            {
                Entity execution = ModelSearchHelper.GetEntity(element);
                string containerMetaclass = container.getUniqueName().getMetaclass();
                if ("SD20_Int_InvocationSpecification".Equals(containerMetaclass))
                {
                    return this.canMoveExecutionInInvocation(execution, container);
                }
                else
                {
                    if ("SD20_Int_MountingRegion".Equals(containerMetaclass))
                    {
                        return this.canCreateExecutionInMountingRegion(execution, container);
                    }
                    else
                    {
                        if ("SD20_Lifeline".Equals(containerMetaclass))
                        {
                            return true;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true if it is possible to move execution inside the invocation.
        /// </summary>
        /// <param name="execution">The execution to be moved.</param>
        /// <param name="invocation">The invocation_specification to insert the execution into.</param>
        /// <returns>True if it is possible to move execution inside the invocation.</returns>
        private bool canMoveExecutionInInvocation(Entity execution, Entity invocation)
        {
            // An execution can never be moved into a found invocation.
            if (InteractionModelHelper.IsFoundInvocation(invocation))
            {
                return false;
            }

            if (InteractionModelHelper.NeedsToBeAsynchCorrected(execution, invocation))
            {
                return false;
            }

            // The loop walks up the chain of send invocations and their parent executions until it
            // reaches the target invocation, which allows the move, or a found invocation, which
            // stops the walk and refuses it.
            while (true)
            {
                Entity sendInvocation = InteractionModelHelper.GetSendInvocation(execution);
                if (sendInvocation == invocation)
                {
                    return true;
                }

                if (InteractionModelHelper.IsFoundInvocation(sendInvocation))
                {
                    break;
                }

                execution = ModelSearchHelper.FindParentByMetaclass(sendInvocation, "SD20_ExecutionSpecification");
            }

            return false;
        }

        /// <summary>
        /// Returns true if it is possible to move execution inside the mounting region.
        /// </summary>
        /// <param name="execution">The execution to be moved.</param>
        /// <param name="mountingRegion">The mounting region to insert the execution into.</param>
        /// <returns>True if it is possible to move execution inside the mountingRegion.</returns>
        private bool canCreateExecutionInMountingRegion(Entity execution, Entity mountingRegion)
        {
            // A found execution may always be placed into a mounting region.
            if (InteractionModelHelper.IsFoundExecution(execution))
            {
                return true;
            }

            // When an asynchronous correction is needed, the nearest enclosing lifeline, execution
            // or invocation must be a lifeline; otherwise the move is refused.
            if (InteractionModelHelper.NeedsToBeAsynchCorrected(execution, mountingRegion))
            {
                Entity container = InteractionModelHelper.FindFirstParent(mountingRegion,
                                                                  "SD20_Lifeline",
                                                                  "SD20_ExecutionSpecification",
                                                                  "SD20_Int_InvocationSpecification");
                if (!"SD20_Lifeline".Equals(container.getUniqueName().getMetaclass()))
                {
                    return false;
                }
            }

            // An execution that is not inside any mounting region is refused. When it is inside
            // one, both regions must belong to the same frame.
            Entity executionMountingRegion = ModelSearchHelper.FindParentByMetaclass(execution, "SD20_Int_MountingRegion");
            if (executionMountingRegion != null)
            {
                Entity frameForMountingRegion = InteractionModelHelper.GetFrameForMountingRegion(mountingRegion);
                Entity frameForExecutionMountingRegion = InteractionModelHelper.GetFrameForMountingRegion(executionMountingRegion);

                return (frameForMountingRegion == frameForExecutionMountingRegion);
            }

            return false;
        }

        #endregion

        #region Paste operation

        /// <summary>
        /// Copies element from the clipboard into container.
        /// </summary>
        /// <param name="oldExecutionElement">The execution to create a copy of.</param>
        /// <param name="newExecutionParentEntity">Future container of the element.</param>
        /// <param name="buffer">The buffer in which copied element is contained.</param>
        /// <param name="template">Template for the model element.</param>
        /// <returns>Element that was copied to the model.</returns>
        protected override Element Copy(Element oldExecutionElement, Entity newExecutionParentEntity, IClipboardBuffer buffer, Entity template)
        {
            // For a standard paste, the flag switches the template hooks below back to their base
            // behaviour. The flag is reset afterwards, but not if base.Copy throws.
            if (InteractionModelHelper.IsStandardPaste(template))
            {
                this.standardPaste = true;
                Element result = base.Copy(oldExecutionElement, newExecutionParentEntity, buffer, template);
                this.standardPaste = false;

                return result;
            }

            // The copy runs once per execution in a single paste. The first call marks the
            // template with "paste_started", and later calls reuse the anchor processor and send
            // invocation it set up.
            bool wasPasteStarted = (template == null || template.getObjectPropertyValue("paste_started") != null);
            
            // This line dereferences the template unconditionally, so a null template reaching
            // here fails even though the previous line allows for one.
            bool isMoveCutCopy = template.getObjectPropertyValue("move_by_copy") != null;
            // The old execution is processed only on the first call of a move that is done by
            // copying.
            bool processOldExecution = !wasPasteStarted && isMoveCutCopy;

            Entity oldExecution = ModelSearchHelper.GetEntity(oldExecutionElement);

            if (isMoveCutCopy)
            {
                // On a move done by copying, the source execution is queued for deletion once the
                // paste completes.
                InteractionModelHelper.AddToDeleteList(oldExecution, template);
            }

            Entity oldSendInvocation = InteractionModelHelper.GetSendInvocation(oldExecution);
            
            Entity oldInteraction = ModelSearchHelper.FindParentByMetaclass(oldExecution, "SD20_Interaction");
            Entity newInteraction = ModelSearchHelper.FindParentByMetaclass(newExecutionParentEntity, "SD20_Interaction");

            // A move back into its own send invocation re-parents the execution under the newly
            // copied invocation instead of placing it on a lifeline.
            bool movedWithinTheSameInvocation = processOldExecution && oldSendInvocation == newExecutionParentEntity;

            if (!wasPasteStarted)
            {
                template.setObjectPropertyValue("paste_started", "yes");

                bool anchorBefore = true;
                // The "anchorBefore" value wins over "anchorAfter"; when only "anchorAfter" is
                // set, the insert goes after that anchor.
                Entity insertAnchor = template.getObjectPropertyValue("anchorBefore") as Entity;
                if (insertAnchor == null)
                {
                    insertAnchor = template.getObjectPropertyValue("anchorAfter") as Entity;
                    anchorBefore = false;
                }

                template.setObjectPropertyValue("anchor_processor", new Utils.Anchor.AnchorProcessor(newInteraction, oldSendInvocation, newExecutionParentEntity, insertAnchor, anchorBefore));
            }

            ReferenceCollection oldRefColl = oldExecutionElement is Reference ? (oldExecutionElement as Reference).getReferenceCollection() : null;
            Element newSendInvocationElement = null;

            if (!wasPasteStarted)
            {
                Reference oldSendInvocationRef = template.getObjectPropertyValue("ParentReference") as Reference;

                ReferenceCollection oldSendInvocationRefColl = oldSendInvocationRef != null ? oldSendInvocationRef.getReferenceCollection() : null;

                Reference oldSendInvocationParentRef = oldRefColl != null ? oldRefColl.FindReferenceForOrigin(oldSendInvocation) : null;

                // The future parent of the copied invocation is computed from the old execution
                // when the invocation is a found one, and is otherwise the invocation's current
                // parent.
                Entity sendInvocationFutureParent = InteractionModelHelper.IsFoundInvocation(oldSendInvocation) ? this.GetSendInvocationFutureParent(oldExecution, newExecutionParentEntity) : oldSendInvocation.getParent();
                Reference sendInvocationParentRef = oldSendInvocationRefColl != null ? this.GetSendInvocationParentRef(sendInvocationFutureParent, oldSendInvocationRefColl) : null;

                // Unless this is a move within the same interaction that was not asked to create a
                // found invocation, the parent is recomputed from the invocation itself against
                // the new container.
                if (!(isMoveCutCopy && newInteraction == oldInteraction && template.getObjectPropertyValue("create_found_invocation") == null))
                {
                    sendInvocationFutureParent = this.GetSendInvocationFutureParent(oldSendInvocation, newExecutionParentEntity);
                    sendInvocationParentRef = oldSendInvocationRefColl != null ? this.GetSendInvocationParentRef(sendInvocationFutureParent, oldSendInvocationRefColl) : null;
                }

                Entity tempSendInvocation = sendInvocationFutureParent.getModel().createEntityTemplate(template);

                tempSendInvocation.setObjectPropertyValue("ParentReference", sendInvocationParentRef);
                // The "dont_copy_receive_execution" flag stops the copied invocation from copying
                // this execution again, because this method copies the execution itself.
                tempSendInvocation.setObjectPropertyValue("dont_copy_receive_execution", true);
                var copyHelper = oldExecutionElement.getModel().getCopyHelper();
                if (oldSendInvocationParentRef != null)
                {
                    newSendInvocationElement = copyHelper.CopyTo(oldSendInvocationParentRef, sendInvocationFutureParent, buffer, tempSendInvocation);
                }
                else
                {
                    newSendInvocationElement = copyHelper.CopyTo(oldSendInvocation, sendInvocationFutureParent, buffer, tempSendInvocation);
                }
            }
            else
            {
                newSendInvocationElement = template.getObjectPropertyValue("new_send_invocation") as Element;
            }

            if (movedWithinTheSameInvocation)
            {
                newExecutionParentEntity = ModelSearchHelper.GetEntity(newSendInvocationElement);
                template.setObjectPropertyValue("ParentReference", newSendInvocationElement as Reference);
            }
            else
            {
                // paste to new invocation - maybe there should be create new lifeline
                Entity sendInvocation = ModelSearchHelper.GetEntity(newSendInvocationElement);
                ReferenceCollection sendInvocationRefColl = newSendInvocationElement is Reference ? (newSendInvocationElement as Reference).getReferenceCollection() : null;
                
                Entity oldLifeline = ModelSearchHelper.FindParentByMetaclass(oldExecution, "SD20_Lifeline", false);
                newInteraction = ModelSearchHelper.FindParentByMetaclass(sendInvocation, "SD20_Interaction");

                // When the paste crosses interactions and the target is the execution's own old
                // lifeline, a matching lifeline in the new interaction is used or created.
                if (oldInteraction != newInteraction && newExecutionParentEntity == oldLifeline)
                {
                    newExecutionParentEntity = this.FindNewAppropriateLifeline(newExecutionParentEntity, newInteraction, sendInvocationRefColl, oldRefColl, buffer);
                }

                Utils.Anchor.AnchorProcessor insertAnchorProcessor = template.getObjectPropertyValue("anchor_processor") as Utils.Anchor.AnchorProcessor;
                // The anchor has to be resolved against the final lifeline before the message
                // destination and parent reference are worked out from it.
                insertAnchorProcessor.resolveAnchor(newExecutionParentEntity, template, false);

                // check if sd20_message_destination directs to part representation - then ParentReference is part reference collection
                // also check the same for parent for another copy/paste level
                newExecutionParentEntity = InteractionModelHelper.GetActualMessageDestination(sendInvocation, newExecutionParentEntity, template);

                Reference newParentReference = sendInvocationRefColl != null ? sendInvocationRefColl.FindReferenceForOrigin(newExecutionParentEntity) : null;
                template.setObjectPropertyValue("ParentReference", newParentReference);
            }

            // call standard paste
            Element newExecutionElement = base.Copy(oldExecutionElement, newExecutionParentEntity, buffer, template);

            // The copied invocation's message destination is pointed at the new execution's UIN,
            // so the copied message ends on the copy and not on the original.
            InteractionModelHelper.SetMessageDestinationUIN(ModelSearchHelper.GetEntity(newSendInvocationElement), ModelSearchHelper.GetEntity(newExecutionElement).getUniqueName().getUin());

            // The children are pasted here, after the invocation link is in place, because
            // ProcessChildrenImmediately returns false for non-standard pastes.
            this.PasteChildren(oldExecution, ModelSearchHelper.GetEntity(newExecutionElement), oldExecutionElement as Reference, newExecutionElement as Reference, buffer, template);

            return newExecutionElement;
        }

        /// <summary>
        /// Finds the new appropriate lifeline.
        /// </summary>
        /// <param name="oldLifeline">The old lifeline.</param>
        /// <param name="newInteraction">The new interaction.</param>
        /// <param name="newRefColl">The new ref coll.</param>
        /// <param name="oldRefColl">The old ref coll.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns></returns>
        private Entity FindNewAppropriateLifeline(Entity oldLifeline,
                                                  Entity newInteraction,
                                                  ReferenceCollection newRefColl,
                                                  ReferenceCollection oldRefColl,
                                                  IClipboardBuffer buffer)
        {
            // search by buffer
            int newLifelineId = buffer.getCreatedId(oldLifeline.getUniqueName().getID());
            // A value of -1 means the buffer did not create a copy of the old lifeline during this
            // paste.
            if (newLifelineId != -1)
            {
                return newInteraction.getModel().findElement(newLifelineId) as Entity;
            }

            // search in target interaction
            string oldLifelineConnectableElementName = oldLifeline.getPropertyValue("connectableElementName");
            IList lifelines = ModelSearchHelper.FindChildEntitiesByMetaclass(newInteraction, "SD20_Lifeline", false, false);
            foreach (Entity lifeline in lifelines)
            {
                string out_prop = lifeline.getPropertyValue("connectableElementName");
                // Lifelines are matched on connectableElementName. If the old lifeline has no such
                // property, no lifeline matches.
                if (oldLifelineConnectableElementName != null && oldLifelineConnectableElementName.Equals(out_prop))
                {
                    return lifeline;
                }
            }

            // create new lifeline in target interaction
            Entity template = oldLifeline.getModel().createEntityTemplate();
            // When the old lifeline was reached through a reference, it is copied through that
            // reference. Its parent reference is the new interaction's reference if one exists,
            // and otherwise the whole collection.
            Reference oldLifelineParentRef = oldRefColl != null ? oldRefColl.FindReferenceForOrigin(oldLifeline) : null;
            Element newLifelineElement = null;
            if (oldLifelineParentRef != null)
            {
                Reference newLifelineParentRef = newRefColl.FindReferenceForOrigin(newInteraction);
                if (newLifelineParentRef != null)
                {
                    template.setObjectPropertyValue("ParentReference", newLifelineParentRef);
                }
                else
                {
                    template.setObjectPropertyValue("ParentReference", newRefColl);
                }

                newLifelineElement = oldLifeline.getModel().getCopyHelper().CopyTo(oldLifelineParentRef, newInteraction, buffer, template);
            }
            else
            {
                newLifelineElement = oldLifeline.getModel().getCopyHelper().CopyTo(oldLifeline, newInteraction, buffer, template);
            }

            return ModelSearchHelper.GetEntity(newLifelineElement);
        }

        /// <summary>
        /// Gets the work futureParent of the oldInvocation.
        /// </summary>
        /// <param name="oldExecution">The execution to paste.</param>
        /// <param name="newContainer">The target container.</param>
        /// <returns>The future parent invocation.</returns>
        private Entity GetSendInvocationFutureParent(Entity oldExecution, Entity newContainer)
        {
            // A container inside a mounting region places the invocation under that region's
            // frame; otherwise it goes under the enclosing interaction.
            Entity mountingRegionOfNewContainer = ModelSearchHelper.FindParentByMetaclass(newContainer, "SD20_Int_MountingRegion", true);
            if (mountingRegionOfNewContainer != null)
            {
                return InteractionModelHelper.GetFrameForMountingRegion(mountingRegionOfNewContainer);
            }

            return ModelSearchHelper.FindParentByMetaclass(newContainer, "SD20_Interaction");
        }

        /// <summary>
        /// Gets the parent reference for the sendInvocation element.
        /// </summary>
        /// <param name="sendInvocationParent">The parent of the SendInvocation element.</param>
        /// <param name="refColl">The refence collection of the outer reference element.</param>
        /// <returns>The parent reference of the send invocation facade.</returns>
        private Reference GetSendInvocationParentRef(Entity sendInvocationParent, ReferenceCollection refColl)
        {
            return refColl.FindReferenceForOrigin(sendInvocationParent);
        }

        #endregion
        
        #region template hooks
        
        /// <summary>
        /// Gets a value indicating whether child Elements of the invocation element should be pasted before the invocation element.
        /// </summary>
        protected override bool ProcessChildrenImmediately
        {
            get
            {
                if (this.standardPaste)
                {
                    return base.ProcessChildrenImmediately;
                }

                // we don't want to process children of the old execution (Execution IM Performer do this work) 
                // (it is necessary to copy send/receive execution, copy/create reply messages and ...)
                return false;
            }
        }

        /// <summary>
        /// Gets names of design properties that are skipped when the element is pasted.
        /// </summary>
        protected override string[] DesignPropertyNamesToSkip
        {
            get
            {
                if (this.standardPaste)
                {
                    return base.DesignPropertyNamesToSkip;
                }

                // Bounds are not copied on a non-standard paste, so the pasted execution is laid
                // out again at its new position.
                return new string[] { "bounds" };
            }
        }       
        #endregion
    }
}
