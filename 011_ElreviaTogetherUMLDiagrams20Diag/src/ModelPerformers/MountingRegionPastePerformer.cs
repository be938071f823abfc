/*
 * Pastes a mounting region and brings its interaction frame along, so the copy stays attached to a
 * frame in the target model. When the template asks for a standard paste, the whole job goes to
 * the base performer; the standardPaste field is raised during that call so the child-processing
 * overrides behave like the base. Otherwise Copy reuses an element already produced in this paste,
 * or copies it. It then finds or copies the frame under a parent worked out by
 * GetFrameFutureParent and links region and frame unless IsFrameTiedTo finds them already linked.
 * For a frame that is an interaction operand, it also spreads new regions onto other lifelines.
 * Children are pasted last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class MountingRegionPastePerformer : Elrevia.Together.ModelBasics.DesignPerformers.DMPasteNodePerformer
    {
        /// <summary>
        /// True only for the duration of the base Copy call in the standard-paste branch.
        /// ProcessChildrenImmediately, ProcessChildNodes and ProcessChildLinks read it to choose
        /// between base behaviour and the filtered custom behaviour.
        /// </summary>
        bool standardPaste = false;

        protected override Element Copy(Element oldMRElement, Entity newMRParentEntity, IClipboardBuffer buffer, Entity template)
        {
            // The flag is raised before base.Copy and lowered after it, because the base copy
            // calls back into the overrides below while it runs.
            if (InteractionModelHelper.IsStandardPaste(template))
            {
                //in this case do the standard default paste
                standardPaste = true;
                Element returnMRelement = base.Copy(oldMRElement, newMRParentEntity, buffer, template);
                standardPaste = false;
                return returnMRelement;
            }

            //get the entity that is being copied
            Entity oldMrEntity = ModelSearchHelper.GetEntity(oldMRElement);
            Element newMREntity = null;
            // References are tracked in a per-template table, so a reference reached twice during
            // one paste maps to the same copy instead of being duplicated.
            if (oldMRElement is Reference)
            {
                newMREntity = InteractionModelHelper.GetFromCopiedReferencesTable(oldMRElement as Reference, template);
                if (newMREntity == null)
                {
                    newMREntity = base.Copy(oldMRElement, newMRParentEntity, buffer, template);
                    InteractionModelHelper.AddToCopiedReferencesTable(oldMRElement as Reference, newMREntity as Reference, template);
                }
            }
            else
            {
                //see if this entity was added to the buffer
                if (buffer.getCreatedId(oldMrEntity.getUniqueName().getID()) != -1)
                {
                    newMREntity = oldMRElement.getModel().findElement(buffer.getCreatedId(oldMRElement.getUniqueName().getID()));
                }
                else
                {
                    newMREntity = base.Copy(oldMRElement, newMRParentEntity, buffer, template);
                }

            }

            //because anyway this will be copied also during the paste process even if it is added to 
            //the exclced list of the other entities
            if (template.getObjectPropertyValue("move_by_copy") != null)
            {
                //it means that the graphical element will be moved. so we should delete from the source model this one
                InteractionModelHelper.AddToDeleteList(oldMrEntity, template);
            }

            Entity newMREntityAsModelEntity = ModelSearchHelper.GetEntity(newMREntity);

            //copy the frame that corresponds to it
            Entity oldFrame = InteractionModelHelper.GetFrameForMountingRegion(oldMrEntity);
            Element newFrame = null;

            // The frame may already have been pasted through another of its regions. The same -1
            // test then finds that copy, so every region of one frame ends up on one new frame.
            if (buffer.getCreatedId(oldFrame.getUniqueName().getID()) != -1)
            {
                //already copied
                newFrame = oldMRElement.getModel().findElement(buffer.getCreatedId(oldFrame.getUniqueName().getID()));
            }
            else
            {
                //do copy
                ReferenceCollection oldFrameRef = oldMRElement is Reference ? ((Reference)oldMRElement).getReferenceCollection() : null;
                ReferenceCollection newRefColl = newMREntity is Reference ? ((Reference)newMREntity).getReferenceCollection() : null;

                Reference oldFrameRefToCopyFrom = oldFrameRef != null ? oldFrameRef.FindReferenceForOrigin(oldFrame) : null;
                Entity newFrameParentEntity = GetFrameFutureParent(newMRParentEntity, buffer);
                Reference newFrameParentRef = newRefColl != null ? GetFrameFutureParentRef(newFrameParentEntity, newRefColl) : null;

                Entity entTemplate = oldMRElement.getModel().createEntityTemplate(template);
                // The derived template carries the parent reference and a paste_started marker to
                // the copy helper. The caller's template is passed to createEntityTemplate as its
                // base.
                entTemplate.setObjectPropertyValue("ParentReference", newFrameParentRef);
                entTemplate.setObjectPropertyValue("paste_started", "yes");

                ICopyHelper copyHelper = oldMRElement.getModel().getCopyHelper();
                if (oldFrameRefToCopyFrom != null)
                {
                    // this is copy and paste on a diagram in a namespace folder in the original Diagram folder
                    newFrame = copyHelper.CopyTo(oldFrameRefToCopyFrom, newFrameParentEntity, buffer, entTemplate);
                }
                else
                {
                    newFrame = copyHelper.CopyTo(oldFrame, newFrameParentEntity, buffer, entTemplate);
                }
            }
            Entity newFrameAsModelEntity = ModelSearchHelper.GetEntity(newFrame);

            //link the two together
            //this happens in any case, we need this relationship in the new environment
            if (!IsFrameTiedTo(newFrameAsModelEntity, ModelSearchHelper.FindParentByMetaclass(newMREntityAsModelEntity, "SD20_Lifeline")))
            {
                InteractionModelHelper.LinkMountingRegionToFrame(newFrameAsModelEntity, newMREntityAsModelEntity);
                // An interaction operand lives inside a combined fragment. The fragment's other
                // mounting regions sit on other lifelines, and each of those lifelines also needs
                // a region tied to the new operand frame.
                if (newFrameAsModelEntity.getUniqueName().getMetaclass() == "SD20_InteractionOperand")
                {
                    Entity frameParentFrag = ModelSearchHelper.FindParentByMetaclass(newFrameAsModelEntity, "SD20_CombinedFragment");
                    if (frameParentFrag != null)
                    {
                        Entity newFrameMR = ModelSearchHelper.FindParentByMetaclass(newMREntityAsModelEntity, "SD20_Int_MountingRegion");
                        IList allMR = InteractionModelHelper.GetAllMountingRegionsForFrame(frameParentFrag);
                        foreach (Entity mrIter in allMR)
                        {
                            // The region returned by FindParentByMetaclass for the new region is
                            // skipped. Every other fragment region whose lifeline is not yet tied
                            // to the new frame gets a new child region.
                            if (mrIter != newFrameMR)
                            {
                                Entity lifeLineIter = ModelSearchHelper.FindParentByMetaclass(mrIter, "SD20_Lifeline");
                                if (!IsFrameTiedTo(newFrameAsModelEntity, lifeLineIter))
                                {
                                    //we need to create a new structure
                                    Entity mountingRegionBefore = template.getObjectPropertyValue("anchorBefore") as Entity;
                                    bool bInsertBefore = mountingRegionBefore != null;
                                    if (!bInsertBefore)
                                    {
                                        mountingRegionBefore = template.getObjectPropertyValue("anchorAfter") as Entity;
                                    }

                                    AnchorProcessor anchorProcessor = template.getObjectPropertyValue("anchor_processor") as AnchorProcessor;
                                    if (anchorProcessor == null)
                                    {
                                        anchorProcessor = new AnchorProcessor(
                                            newFrameMR,
                                            null,
                                            mountingRegionBefore,
                                            bInsertBefore);
                                    }
                                    Entity entTempl = mrIter.getModel().createEntityTemplate();
                                    anchorProcessor.resolveAnchor(mrIter, entTempl, false);

                                    // These two template properties are read by
                                    // MountingRegionPostCreatePerformer. Once the child region
                                    // exists, it links that region to this frame.
                                    entTempl.setObjectPropertyValue("frame_to_be_linked", newFrameAsModelEntity);
                                    entTempl.setObjectPropertyValue("call_post_create_performer", "yes");
                                    (mrIter as Container).createChildEntity("SD20_Int_MountingRegion", entTempl);
                                }
                            }
                        }
                    }

                }
            }

            //paste the children
            PasteChildren(oldMrEntity, newMREntityAsModelEntity, oldMRElement as Reference, newMREntity as Reference, buffer, template);
            return newMREntity;
        }

        /// <summary>
        /// The frame's new parent is the frame of the nearest enclosing mounting region of the
        /// target container, which makes nested frames nest. With no such region, it is the
        /// enclosing SD20_Interaction.
        /// </summary>
        private Entity GetFrameFutureParent(Entity container, IClipboardBuffer buffer)
        {
            Entity mountingRegionFutureParent = ModelSearchHelper.FindParentByMetaclass(container, "SD20_Int_MountingRegion", true);
            if (mountingRegionFutureParent != null)
            {
                return InteractionModelHelper.GetFrameForMountingRegion(mountingRegionFutureParent);
            }
            else
            {
                return ModelSearchHelper.FindParentByMetaclass(container, "SD20_Interaction", false);
            }
        }
        private Reference GetFrameFutureParentRef(Entity newFrameParentEntity, ReferenceCollection newRefColl)
        {
            return newRefColl.FindReferenceForOrigin(newFrameParentEntity);
        }

        /// <summary>
        /// A frame is tied to a lifeline when any of its incoming mounting links has a source lying
        /// under that lifeline. A null or empty link list gives false.
        /// </summary>
        private bool IsFrameTiedTo(Entity frame, Entity lifeline)
        {
            IList incomingMountingLinksForFrame = InteractionModelHelper.GetIncomingMountingLinksForFrame(frame, false);
            if (incomingMountingLinksForFrame == null || incomingMountingLinksForFrame.Count == 0)
            {
                return false;
            }
            foreach (Entity link in incomingMountingLinksForFrame)
            {
                if (lifeline == ModelSearchHelper.FindParentByMetaclass(link.Source as Entity, "SD20_Lifeline"))
                {
                    return true;
                }
            }
            return false;
        }

        protected override bool ProcessChildrenImmediately
        {
            get
            {
                // In a custom paste this is false, so children wait for the PasteChildren call at
                // the end of Copy.
                return standardPaste && base.ProcessChildrenImmediately;
            }
        }

        protected override bool ProcessChildNodes(Entity objParent, Entity objChild)
        {
            if (standardPaste)
            {
                return base.ProcessChildNodes(objParent, objChild);
            }

            String metaclass = objChild.getUniqueName().getMetaclass();
            // Execution specifications are left out of a custom paste. Only a standard paste
            // passes them to the base.
            if ("SD20_ExecutionSpecification".Equals(metaclass))
            {
                //we do not copy these elements into the mounting region
                return false;
            }
            return base.ProcessChildNodes(objParent, objChild);
        }

        protected override bool ProcessChildLinks(Entity objParent, Entity objChild)
        {
            if (standardPaste)
            {
                return base.ProcessChildLinks(objParent, objChild);
            }

            String metaclass = objChild.getUniqueName().getMetaclass();
            // Mounting links are not copied in a custom paste, because Copy itself sets up the
            // frame relations in the new model.
            if ("SD20_Int_MountingLink".Equals(metaclass))
            {
                //we do not copy these elements into the mounting region
                return false;
            }
            return base.ProcessChildLinks(objParent, objChild);
        }
    }
}
