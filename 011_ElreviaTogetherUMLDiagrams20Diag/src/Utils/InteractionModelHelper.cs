/*
 * Keeps the sequence and communication diagram model consistent. It links diagrams to interaction
 * entities and mounts interaction frames (combined fragments, operands, interaction uses) on
 * lifelines through mounting regions and mounting links. It also creates the invocation and
 * execution pair behind each message and renumbers messages. State shared between calls lives in
 * entity object properties: frames cache their incoming mounting links under
 * "incoming_mounting_links", and executions hold a non-persisted "send_invocation_uin"
 * back-pointer that GetSendInvocation rebuilds on demand from each invocation's persisted
 * "receiveExecutionSpecificationPuin". Sequence numbers are written in two passes, top-level
 * chains first and dotted nested numbers second, because the second pass prefixes the numbers from
 * the first.
 */
using System;
using System.Collections;
using System.Text;

using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    /// <summary>
    /// Holds only static members and no fields, so every piece of state these helpers use lives in
    /// model entities or in the templates passed to them.
    /// </summary>
    public class InteractionModelHelper
    {
        // --------- REFERENCE_COLLECTION ---------

        public static void LinkReferenceCollectionToInteraction(ReferenceCollection refColl, Entity interaction)
        {
            // The link template is built from both ends and the link is created as a child of the
            // collection. A veto from the model leaves the collection unlinked, and the caller
            // gets no sign of it.
            Entity template = TemplateHelper.CreateTemplateForLink(refColl, interaction);
            try
            {
                refColl.createChildEntity("SequenceDiagram20_LinkToInteraction", template);
            }
            catch (VetoException e)
            {
            }
        }


        /// <summary>
        /// Returns the first child of the collection whose metaclass is
        /// SequenceDiagram20_LinkToInteraction, in enumeration order. A null collection, or a
        /// collection with no such child, gives null.
        /// </summary>
        public static Entity GetLinkToInteraction(ReferenceCollection refColl)
        {
            if (refColl != null)
            {
                EntityEnumeration en = refColl.childEntities();
                while (en.hasMoreElements())
                {
                    Entity e = en.next();
                    if ("SequenceDiagram20_LinkToInteraction".Equals(e.getUniqueName().getMetaclass()))
                    {
                        return e;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Follows the link to its Destination. The result is null when there is no link or when
        /// the destination is not an Entity, because of the as-cast.
        /// </summary>
        public static Entity GetInteractionSafe(ReferenceCollection refColl)
        {
            Entity link = GetLinkToInteraction(refColl);
            if (link != null)
            {
                return link.Destination as Entity;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Forwards to the method above with the same null results. Every other lookup from a
        /// diagram to its interaction in this class goes through this method.
        /// </summary>
        public static Entity GetInteraction(ReferenceCollection refColl)
        {
            Entity interaction = GetInteractionSafe(refColl);
            return interaction;
        }
		
		
		/// <summary>
		/// Creates a bare SD20_Interaction in the package that owns the collection and returns null
		/// if the model vetoes it. The new interaction is not linked here;
		/// LinkReferenceCollectionToInteraction has to be called to connect it to the diagram.
		/// </summary>
		public static Entity CreateInteraction(ReferenceCollection refColl)
		{
			Entity parent = ModelSearchHelper.FindParentPackage(refColl);
			try
			{
				return parent.createChildEntity("SD20_Interaction", null);
			}
			catch (VetoException e)
			{
				return null;
			}
		}


        /// <summary>
        /// Scans the collection's own references and returns the first one whose metaclass is
        /// SD20_Interaction, or null if there is none. refColl must be non-null here, because
        /// references() is called on it directly.
        /// </summary>
        public static Reference GetInteractionReference(ReferenceCollection refColl)
        {
            Entity interaction = GetInteraction(refColl);
            ReferenceEnumeration re = refColl.references();
            while (re.hasMoreElements())
            {
                Reference r = re.next();
                if ("SD20_Interaction".Equals(r.getUniqueName().getMetaclass()))
                {
                    return r;
                }
            }
            return null;
        }


        // --------- INTERACTION ---------

        public static IList FindLinkedReferenceCollections(Entity interaction)
        {
            // Checks every SequenceDiagram20 and CommunicationDiagram20 child of the interaction's
            // package and keeps the diagrams whose link resolves to this same interaction object.
            // The result is an empty list, not null, when no diagram points at it.
            Entity parent = ModelSearchHelper.FindParentPackage(interaction);
            IList cols = new ArrayList();
            EntityEnumeration en = ModelSearchHelper.Children(parent, "SequenceDiagram20", "CommunicationDiagram20");
            while (en.hasMoreElements())
            {
                // A child that is not a ReferenceCollection becomes null through the as-cast, and
                // GetInteraction then returns null for it.
                ReferenceCollection refCol = en.next() as ReferenceCollection;
                Entity interactionTmp = GetInteraction(refCol);
				if (interactionTmp == interaction) 
				{
                	cols.Add(refCol);
				}
            }
            return cols;
        }
		
		
		/// <summary>
		/// Same search as FindLinkedReferenceCollections, but only over SequenceDiagram20 children,
		/// returning the first match or null.
		/// </summary>
		public static ReferenceCollection FindLinkedSequenceDiagram(Entity interaction)
        {
            Entity parent = ModelSearchHelper.FindParentPackage(interaction);
            EntityEnumeration en = ModelSearchHelper.Children(parent, "SequenceDiagram20");
            while (en.hasMoreElements())
            {
                ReferenceCollection refCol = en.next() as ReferenceCollection;
                Entity interactionTmp = GetInteraction(refCol);
				if (interactionTmp == interaction) 
				{
                	return refCol;
				}
            }
            return null;
        }


        /// <summary>
        /// Returns lifelines under the interaction, searched with the flag set to false.
        /// RecalculateChainSequenceNumbers treats this list as the topmost columns, in list order.
        /// </summary>
        public static IList GetLifelines(Entity interaction)
        {
            return ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Lifeline", false);
        }


        /// <summary>
        /// Rebuilds the execution-to-sender back-pointers for a whole interaction. Each invocation
        /// found under it copies its own UIN onto the execution named by its persisted receive UIN.
        /// GetSendInvocation calls this whenever an execution has no back-pointer yet, so a single
        /// miss refreshes every execution in the interaction.
        /// </summary>
        public static void LinkReceiveExecutionsToSendInvocations(Entity interaction)
        {
            IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Int_InvocationSpecification", true);
            foreach (Entity invocation in invocations)
            {
                // An invocation whose receive UIN is missing or does not resolve to an Entity is
                // skipped, so its execution keeps whatever back-pointer it had before.
                Entity execution = GetReceiveExecution(invocation);
                if (execution != null)
                {
                    SetMessageSourceUIN(execution, invocation.getUniqueName().getUin());
                }
            }
        }


        /// <summary>
        /// A found invocation is one whose direct parent is the interaction or an interaction
        /// operand, as IsFoundInvocation decides. The result is a fresh ArrayList in search order.
        /// </summary>
        public static ICollection FindFoundInvocations(Entity interaction)
        {
            ICollection invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Int_InvocationSpecification", true);

            ArrayList result = new ArrayList();
            foreach (Entity anInvocation in invocations)
            {
                if (IsFoundInvocation(anInvocation))
                {
                    result.Add(anInvocation);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each found invocation to its receive execution in the same order. It throws as soon
        /// as one invocation's receive UIN does not resolve, so every found invocation must already
        /// own an execution.
        /// </summary>
        public static ICollection FindFoundExecutions(Entity interaction)
        {
            ICollection invocations = FindFoundInvocations(interaction);

            ArrayList result = new ArrayList();
            foreach (Entity anInvocation in invocations)
            {
                string UIN = anInvocation.getPropertyValue("receiveExecutionSpecificationPuin");
                Entity execution = anInvocation.getModel().findElement(UIN) as Entity;
                if (execution == null)
                {
                    throw new Exception("FindFoundInvocation: Cannot find receive execution!");
                }
                result.Add(execution);
            }

            return result;
        }

        /// <summary>
        /// A chain invocation has no SD20_ExecutionSpecification anywhere above it. This is wider
        /// than a found invocation: for example, an invocation placed straight under a lifeline or
        /// a mounting region counts as a chain invocation but not as a found one.
        /// </summary>
        public static ICollection FindChainInvocations(Entity interaction)
        {
            ICollection invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Int_InvocationSpecification", true);

            ArrayList result = new ArrayList();
            foreach (Entity anInvocation in invocations)
            {
                if (IsChainInvocation(anInvocation))
                {
                    result.Add(anInvocation);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each chain invocation to its receive execution and throws when one cannot be
        /// resolved. RecalculateSequenceNumbersOnAllExecutions starts its nested numbering from
        /// this list.
        /// </summary>
        public static ICollection FindChainExecutions(Entity interaction)
        {
            ICollection invocations = FindChainInvocations(interaction);

            ArrayList result = new ArrayList();
            foreach (Entity anInvocation in invocations)
            {
                string UIN = anInvocation.getPropertyValue("receiveExecutionSpecificationPuin");
                Entity execution = anInvocation.getModel().findElement(UIN) as Entity;
                if (execution == null)
                {
                    throw new Exception("FindFoundInvocation: Cannot find receive execution!");
                }
                result.Add(execution);
            }

            return result;
        }


        // --------- INTERACTION FRAMES ---------

        // adds properties to the mounting link
        public static void LinkMountingRegionToFrame(Entity frame, Entity mountingRegion)
        {
            // The link is created as a child of the mounting region, pointing at the frame. A
            // vetoed creation is swallowed and registers nothing in the frame's cache.
            Entity template = TemplateHelper.CreateTemplateForLink(mountingRegion, frame);
            try
            {
                Entity mountingLink = mountingRegion.createChildEntity("SD20_Int_MountingLink", template);
                if (mountingLink != null)
                {
                    // Puts the new link into the frame's cache. If the cache is absent,
                    // SetMountingRegionForFrame first builds it by scanning the interaction, which
                    // already finds this link as a child; the Contains check then stops it from
                    // being added twice.
                    SetMountingRegionForFrame(frame, mountingLink);
                }
            }
            catch (VetoException e)
            {
            }
        }


        /// <summary>
        /// The default lookup builds the cache on a miss, so it either returns a non-empty list or
        /// throws from CacheIncomingMountingLinksForFrame.
        /// </summary>
        public static IList GetIncomingMountingLinksForFrame(Entity frame)
        {
            return GetIncomingMountingLinksForFrame(frame, true);
        }

        /// <summary>
        /// Reads the list stored in the frame's "incoming_mounting_links" object property. On a
        /// miss with cache set to true, it scans and stores the list, which throws if the frame has
        /// no links. With cache set to false, a miss returns null and nothing is scanned.
        /// </summary>
        public static IList GetIncomingMountingLinksForFrame(Entity frame, bool cache)
        {
            IList cachedRegions = frame.getObjectPropertyValue("incoming_mounting_links") as IList;
            if (cachedRegions == null)
            {
                if (cache)
                {
                    cachedRegions = CacheIncomingMountingLinksForFrame(frame);
                }
            }

            return cachedRegions;
        }


        /// <summary>
        /// Returns the Source end, which is the mounting region, of every cached link that is not
        /// deleted. The order is the cache order, and deleted links are left in the cache but
        /// skipped here.
        /// </summary>
        public static IList GetAllMountingRegionsForFrame(Entity frame)
        {
            IList incomingMountingLinksForFrame = GetIncomingMountingLinksForFrame(frame);
            if (incomingMountingLinksForFrame == null)
            {
                throw new Exception("GetAllMountingRegionsForFrame: Cannot find mounting links for frame!");
            }

            ArrayList mountingRegions = new ArrayList();
            foreach (Entity mountingLink in incomingMountingLinksForFrame)
            {
                if (!mountingLink.isDeleted())
                {
                    mountingRegions.Add(mountingLink.Source);
                }
            }

            return mountingRegions;
        }


        /// <summary>
        /// Finds the frame's region whose nearest SD20_Lifeline ancestor is the given lifeline,
        /// comparing by reference. Null means the frame is not mounted on that lifeline.
        /// </summary>
        public static Entity GetMountingRegionForFrame(Entity frame, Entity lifeline)
        {
            IList mountingRegions = GetAllMountingRegionsForFrame(frame);
            foreach (Entity mountingRegion in mountingRegions)
            {
                if (lifeline == ModelSearchHelper.FindParentByMetaclass(mountingRegion, "SD20_Lifeline", false))
                {
                    return mountingRegion;
                }
            }

            return null;
        }


        /// <summary>
        /// Takes the Source of link 0 in the cache, which is the first one in interaction scan
        /// order or the first one appended. Unlike GetAllMountingRegionsForFrame, it does not skip
        /// deleted links.
        /// </summary>
        public static Entity GetFirstMountingRegionForFrame(Entity frame)
        {
            IList links = GetIncomingMountingLinksForFrame(frame);
            return (links[0] as Entity).Source as Entity;
        }


        // scans the model for mounting links referring the frame and fills up
        // a cache property in frame with these links
        public static IList CacheIncomingMountingLinksForFrame(Entity frame)
        {
            // find interaction
            Entity interaction = ModelSearchHelper.FindParentByMetaclass(frame, "SD20_Interaction", true);

            IList links = new ArrayList();
            // Searches deeply for every SD20_Int_MountingLink in the enclosing interaction and
            // keeps the links whose Destination is this frame object.
            IList mountingLinks = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Int_MountingLink", true);
            foreach (Entity mountingLink in mountingLinks)
            {
                if (mountingLink.Destination == frame)
                {
                    links.Add(mountingLink);
                }
            }
            // A frame with no mounting link throws, and nothing is stored, so the next call scans
            // again. A frame must therefore be tied to some lifeline before any cached lookup is
            // made.
            if (links.Count == 0)
            {
                throw new Exception("FindIncomingMountingLink: Cannot find incoming mounting link for id" + frame.getUniqueName().getID());
            }
            frame.setObjectPropertyValue("incoming_mounting_links", links);

            return links;
        }


        /// <summary>
        /// Appends the link to the frame's cached list unless it is already there. The cache is
        /// built first if it is missing, which throws for a frame that has no links at all.
        /// </summary>
        public static void SetMountingRegionForFrame(Entity frame, Entity mountingLink)
        {
            IList links = GetIncomingMountingLinksForFrame(frame);
            if (!links.Contains(mountingLink))
            {
                links.Add(mountingLink);
            }
        }


        // returns 'interaction use' or 'interaction operand'
        public static Entity GetFrameForMountingRegion(Entity mountingRegion)
        {
            // we assume the mounting region is pointing to a frame - it should be the case
            Entity mountingLink = ModelSearchHelper.FindFirstChildEntityByMetaclass(mountingRegion, "SD20_Int_MountingLink");
            // Returns null for a region that has no mounting link child. For example, a region on
            // lifeline A whose link points at operand O returns O.
            if (mountingLink == null)
            {
                return null;
            }
            return mountingLink.Destination as Entity;
        }
		

		/// <summary>
		/// True when the frame has a mounting region under the SD20_Lifeline that ModelSearchHelper
		/// finds from destination. TieFrame passes either a bare lifeline or something deeper as
		/// destination, and both end up at the same lifeline here.
		/// </summary>
		public static bool IsFrameTiedTo(Entity frame, Entity destination)
		{
			Entity lifeLine = ModelSearchHelper.FindParentByMetaclass(destination, "SD20_Lifeline", true);
            Entity mountReg = GetMountingRegionForFrame(frame, lifeLine);
            return (mountReg != null);
		}



        /// <summary>
        /// Makes sure the frame has a mounting region on the destination's lifeline and returns it,
        /// tying the enclosing frames first so that regions nest. For example, with operand O in
        /// fragment F and neither tied to lifeline L, TieFrame(O, L, a, true, true) recurses into
        /// TieFrame(F, L, ...), which creates region RF under L and ties each operand, including O,
        /// into RF. The outer call then sets destination to RF, sees that O is already tied, and
        /// returns O's region inside RF.
        /// </summary>
        public static Entity TieFrame(Entity frame, Entity destination, Entity destAnchor, bool before, bool checkParent)
        {
            if (checkParent)
            {
                // checkParent needs frame to have a parent whose metaclass can be read, so frame
                // must not be a root entity.
                Entity parentFrame = frame.getParent();
                string parentMeta = parentFrame.getUniqueName().getMetaclass();
                if ("SD20_CombinedFragment".Equals(parentMeta) ||
                    "SD20_InteractionOperand".Equals(parentMeta))
                {
                    if (!IsFrameTiedTo(parentFrame, destination))
                    {
                        destination = TieFrame(parentFrame, destination, destAnchor, before, true);
                    }
                    else
                    {
                        // When the parent is already tied and destination is the bare lifeline,
                        // destination is redirected to the parent's region on it, so the child
                        // region nests inside. A destination that is already below the lifeline is
                        // kept as it is.
                        string destMeta = destination.getUniqueName().getMetaclass();
                        if ("SD20_Lifeline".Equals(destMeta))
                        {
                            destination = GetMountingRegionForFrame(parentFrame, destination as Entity);
                        }
                    }
                }
            }

            // This early return also covers the case where the recursion above has just tied this
            // frame while tying its parent fragment, so no second region is made.
            if (IsFrameTiedTo(frame, destination))
            {
                Entity mountReg = GetMountingRegionForFrame(frame, ModelSearchHelper.FindParentByMetaclass(destination, "SD20_Lifeline", true));
                destAnchor = null;
                return mountReg;
            }

            // create a properly anchored template
            Entity template = frame.getModel().createEntityTemplate();
            // No mounting link is created in this method, unlike in LinkMountingRegionToFrame. The
            // frame reaches the creation call only through the template's frame_to_be_linked
            // property.
            template.setObjectPropertyValue("frame_to_be_linked", frame);

            template.setObjectPropertyValue("call_post_create_performer", "yes");

            // The anchor goes under anchorBefore or anchorAfter depending on before. With a null
            // anchor, neither key is set.
            if (destAnchor != null)
            {
                if (before)
                {
                    template.setObjectPropertyValue("anchorBefore", destAnchor);
                }
                else
                {
                    template.setObjectPropertyValue("anchorAfter", destAnchor);
                }
            }

            // This createChildEntity is not wrapped in a catch block, so a VetoException here
            // propagates to the caller of TieFrame, while a null result throws the exception
            // below.
            Entity mountingRegion = destination.createChildEntity("SD20_Int_MountingRegion", template);
            if (mountingRegion == null)
            {
                throw new Exception("TieFrame: Cannot create mounting region!");
            }

            // if all is okay, append all operands to the combined fragment. If something goes wrong, 
            // we don't have to care - the combined fragment is empty, and has no corresponding mount region.
            if ("SD20_CombinedFragment".Equals(frame.getUniqueName().getMetaclass()))
            {
                // Operands are tied into the fragment's new region with checkParent set to false
                // and no anchor, because their parent has just been mounted on this lifeline.
                IList operands =
                    ModelSearchHelper.FindChildEntitiesByMetaclass(frame, "SD20_InteractionOperand", false);
                foreach (Entity operand in operands)
                {
                    TieFrame(operand, mountingRegion, null, false, false);
                }
            }

            return mountingRegion;
        }


        /// <summary>
        /// Walks upward starting with bracket itself. The first mounting region that has a link
        /// returns its frame, and a region without a link is passed over. Reaching an
        /// SD20_Interaction returns it, or null when returnNullForInteraction is set. Running out
        /// of parents throws.
        /// </summary>
        public static Entity FindEnclosingFrameOrInteraction(Entity bracket, bool returnNullForInteraction)
        {
            Entity parent = bracket;
            do
            {
                if ("SD20_Int_MountingRegion".Equals(parent.getUniqueName().getMetaclass()))
                {
                    Entity frame = GetFrameForMountingRegion(parent);
                    if (frame != null)
                    {
                        return frame;
                    }
                }
                else if ("SD20_Interaction".Equals(parent.getUniqueName().getMetaclass()))
                {
                    return returnNullForInteraction ? null : parent;
                }
                parent = parent.getParent();
            } while (parent != null);
            throw new Exception("Cannot find enclosing frame or 'interaction'");
        }


        // --------- LIFELINES ---------

        // returns uin of an invocation specification representing a message
        public static string GetMessageDestinationUIN(Entity source)
        {
            // Reads the persisted property that holds the receive execution's UIN.
            // GetReceiveExecution resolves this value, and LinkReceiveExecutionsToSendInvocations
            // uses it to rebuild the back-pointers.
            return source.getPropertyValue("receiveExecutionSpecificationPuin");
        }


        /// <summary>
        /// A veto leaves the old value in place, and the caller is not told.
        /// </summary>
        public static void SetMessageDestinationUIN(Entity source, string destinationUIN)
        {
            try
            {
                source.setPropertyValue("receiveExecutionSpecificationPuin", destinationUIN);
            }
            catch (VetoException ve)
            {
            }
        }

        // send invocation UIN is not persisted - it is created when the invocation is linked to an execution
        // this is to support copy & paste
        public static void SetMessageSourceUIN(Entity destination, string sourceUIN)
        {
            // Only one sender is kept per execution, so a later write replaces an earlier one.
            // Because the value is an object property, it has to be rebuilt through
            // LinkReceiveExecutionsToSendInvocations whenever it is absent.
            destination.setObjectPropertyValue("send_invocation_uin", sourceUIN);
        }

        /// <summary>
        /// Null when no UIN was ever set or when the stored object is not a string.
        /// </summary>
        public static string GetMessageSourceUIN(Entity destination)
        {
            return destination.getObjectPropertyValue("send_invocation_uin") as string;
        }

        /// <summary>
        /// On a miss, it relinks every invocation of the enclosing SD20_Interaction and reads
        /// again. The result is null when findElement does not yield an Entity for the UIN.
        /// </summary>
        public static Entity GetSendInvocation(Entity execution)
        {
            string senderUIN = GetMessageSourceUIN(execution);
            if (senderUIN == null)
            {
                LinkReceiveExecutionsToSendInvocations(ModelSearchHelper.FindParentByMetaclass(execution, "SD20_Interaction"));
            }

            senderUIN = GetMessageSourceUIN(execution);
            Entity invocation = execution.getModel().findElement(senderUIN) as Entity;

            return invocation;
        }


        /// <summary>
        /// Resolves the invocation's persisted receive UIN through the model. The result is null
        /// when the UIN does not resolve to an Entity.
        /// </summary>
        public static Entity GetReceiveExecution(Entity invocation)
        {
            string executionUIN = GetMessageDestinationUIN(invocation);
            Entity execution = invocation.getModel().findElement(executionUIN) as Entity;

            return execution;
        }


        /// <summary>
        /// The message shown for an invocation is its first SD20_Message child.
        /// </summary>
        public static Entity GetInvocationMessage(Entity invocation)
        {
            return ModelSearchHelper.FindFirstChildEntityByMetaclass(invocation, "SD20_Message");
        }



        /// <summary>
        /// Looks for an SD20_return child only when sd20_reply_message_exists holds any non-null
        /// value. An invocation without that property yields null, even if it has a return child.
        /// </summary>
        public static Entity GetInvocationReturn(Entity invocation)
        {
            Entity retVal = null;

            if (invocation.getPropertyValue("sd20_reply_message_exists") != null)
            {
                retVal = ModelSearchHelper.FindFirstChildEntityByMetaclass(invocation, "SD20_return");
            }

            return retVal;
        }


        /// <summary>
        /// Unlike GetInvocationReturn, this ignores the reply flag. It deletes only the first
        /// SD20_return child, and a veto is ignored.
        /// </summary>
        public static void DeleteReturn(Entity invocation)
        {
            Entity retVal = ModelSearchHelper.FindFirstChildEntityByMetaclass(invocation, "SD20_return");
            if (retVal != null)
            {
                try
                {
                    retVal.delete();
                }
                catch (VetoException vetoException)
                {
                }
            }
        }


        /// <summary>
        /// Convenience overload that throws away the direction result.
        /// </summary>
        public static Entity GetCommunication(Entity lifeline1, Entity lifeline2)
        {
            bool forward = true;
            return GetCommunication(lifeline1, lifeline2, ref forward);
        }


        /// <summary>
        /// Looks first among lifeline1's children for a communication link whose Destination is
        /// lifeline2, setting forward to true, and then the other way round, setting forward to
        /// false. For example, a link owned by B pointing at A, requested as (A, B), comes back
        /// with forward set to false. When no link is found, forward is left unchanged.
        /// </summary>
        public static Entity GetCommunication(Entity lifeline1, Entity lifeline2, ref bool forward)
        {
            EntityEnumeration en = lifeline1.childEntities();
            while (en.hasMoreElements())
            {
                Entity e = en.next();
                if ("SD20_Int_CommunicationLink".Equals(e.getUniqueName().getMetaclass()) &&
                    e.Destination == lifeline2)
                {
                    forward = true;
                    return e;
                }
            }
            en = lifeline2.childEntities();
            while (en.hasMoreElements())
            {
                Entity e = en.next();
                if ("SD20_Int_CommunicationLink".Equals(e.getUniqueName().getMetaclass()) &&
                    e.Destination == lifeline1)
                {
                    forward = false;
                    return e;
                }
            }
            return null;
        }


        /// <summary>
        /// The same two-way search over diagram references instead of model children, comparing
        /// Destination against the reference objects themselves.
        /// </summary>
        public static Reference GetCommunication(Reference lifeline1, Reference lifeline2, ref bool forward)
        {
            ReferenceEnumeration en = lifeline1.references();
            while (en.hasMoreElements())
            {
                Reference e = en.next();
                if ("SD20_Int_CommunicationLink".Equals(e.getUniqueName().getMetaclass()) &&
                    e.Destination == lifeline2)
                {
                    forward = true;
                    return e;
                }
            }
            en = lifeline2.references();
            while (en.hasMoreElements())
            {
                Reference e = en.next();
                if ("SD20_Int_CommunicationLink".Equals(e.getUniqueName().getMetaclass()) &&
                    e.Destination == lifeline1)
                {
                    forward = false;
                    return e;
                }
            }
            return null;
        }



        /// <summary>
        /// Counts live messages in both directions. Messages deep under lifeline1 whose
        /// destination's lifeline is lifeline2 are counted, then the reverse. For example, two
        /// messages from A to B and one from B to A give 3 for (A, B). For lifeline1 equal to
        /// lifeline2, only the first pass runs, so each self message is counted once.
        /// </summary>
        public static int MessageCountBetween(Entity lifeline1, Entity lifeline2)
        {
            int count = 0;

            IList messages = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline1, "SD20_Message", true);
            foreach (Entity msg in messages)
            {
                if (!msg.isDeleted())
                {
                    Entity dest = msg.Destination as Entity;
                    Entity lifeline = ModelSearchHelper.FindParentByMetaclass(dest, "SD20_Lifeline", false);
                    if (lifeline2 == lifeline)
                    {
                        ++count;
                    }
                }
            }

            // messages from lifeline2 to lifeline1
            if (lifeline1 != lifeline2)
            {
                // messages in MessageCollection are not appended to any execution specification
                // synchronous messages may appear both in the lifeline's MessageCollection and in the 
                // execution specification's collection.
                messages = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline2, "SD20_Message", true);
                foreach (Entity msg in messages)
                {
                    if (!msg.isDeleted())
                    {
                        Entity dest = msg.Destination as Entity;
                        Entity lifeline = ModelSearchHelper.FindParentByMetaclass(dest, "SD20_Lifeline", false);
                        if (lifeline1 == lifeline)
                        {
                            ++count;
                        }
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// Collects the same messages that MessageCountBetween counts, with lifeline1's outgoing
        /// messages first, then lifeline2's.
        /// </summary>
        public static IList GetMessagesBetween(Entity lifeline1, Entity lifeline2)
        {
            IList retVal = new ArrayList();

            IList messages = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline1, "SD20_Message", true);
            foreach (Entity msg in messages)
            {
                if (!msg.isDeleted())
                {
                    Entity dest = msg.Destination as Entity;
                    Entity lifeline = ModelSearchHelper.FindParentByMetaclass(dest, "SD20_Lifeline", false);
                    if (lifeline2 == lifeline)
                    {
                        retVal.Add(msg);
                    }
                }
            }

            // messages from lifeline2 to lifeline1
            if (lifeline1 != lifeline2)
            {
                // messages in MessageCollection are not appended to any execution specification
                // synchronous messages may appear both in the lifeline's MessageCollection and in the 
                // execution specification's collection.
                messages = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline2, "SD20_Message", true);
                foreach (Entity msg in messages)
                {
                    if (!msg.isDeleted())
                    {
                        Entity dest = msg.Destination as Entity;
                        Entity lifeline = ModelSearchHelper.FindParentByMetaclass(dest, "SD20_Lifeline", false);
                        if (lifeline1 == lifeline)
                        {
                            retVal.Add(msg);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// The reference variant looks only at direct references, matched by registration class,
        /// and compares each message's Destination directly with the other lifeline reference
        /// rather than climbing to a lifeline ancestor.
        /// </summary>
        public static IList GetMessagesBetween(Reference lifeline1, Reference lifeline2)
        {
            IList retVal = new ArrayList();

            ReferenceEnumeration en = lifeline1.references();
            while (en.hasMoreElements())
            {
                Reference r = en.next();
                if ("SD20_Message".Equals(r.getMetaInfo().TheRegistrationClass))
                {
                    if (!r.isDeleted())
                    {
                        Reference dest = r.Destination as Reference;
                        if (lifeline2 == dest)
                        {
                            retVal.Add(r);
                        }
                    }
                }
            }

            en = lifeline2.references();
            while (en.hasMoreElements())
            {
                Reference r = en.next();
                if ("SD20_Message".Equals(r.getMetaInfo().TheRegistrationClass))
                {
                    if (!r.isDeleted())
                    {
                        Reference dest = r.Destination as Reference;
                        if (lifeline1 == dest)
                        {
                            retVal.Add(r);
                        }
                    }
                }
            }

            return retVal;
        }

        // --------- STATE INVARIANT / INTERACTION CONSTRAINT ---------


        public static Entity CreateConstraint(Entity parent)
        {
            // Creates a Constraint under parent and makes sure it has a ValueSpecification child,
            // reusing one that the creation may already have produced. It then sets @language to
            // "text". Null creation results throw, vetoes on the two creations propagate, and a
            // veto on the language property is ignored.
            Entity constraint = parent.createChildEntity("Constraint", null);
            if (constraint == null)
            {
                throw new Exception("CreateConstraint: Cannot create constraint in state invariant!");
            }
            Entity valueSpcf = ModelSearchHelper.FindFirstChildEntityByMetaclass(constraint, "ValueSpecification");
            if (valueSpcf == null)
            {
                valueSpcf = constraint.createChildEntity("ValueSpecification", null);
                if (valueSpcf == null)
                {
                    throw new Exception("CreateConstraint: Cannot create value specification in constraint!");
                }
            }
            try
            {
                constraint.setPropertyValue("@language", "text");
            }
            catch (VetoException e)
            {
            }
            return constraint;
        }


        /// <summary>
        /// The interaction constraint's parent is taken to be a mounting region, so the result is
        /// the frame that region is linked to, or null when it has no mounting link.
        /// </summary>
        public static Entity FindInteractionOperandForIConstraint(Entity iConstraint)
        {
            Entity parent = iConstraint.getParent();
            return GetFrameForMountingRegion(parent);
        }

        /// <summary>
        /// Looks only at the operand's first mounting region, so an operand that is not tied
        /// anywhere throws from the cache lookup. With create set to false, a missing constraint
        /// returns null.
        /// </summary>
        public static Entity GetIConstraintForInteractionOperand(Entity iOperand, bool create)
        {
            Entity mountingReg = GetFirstMountingRegionForFrame(iOperand);
            Entity iConstr = ModelSearchHelper.FindFirstChildEntityByMetaclass(mountingReg, "SD20_InteractionConstraint");
            if (iConstr == null)
            {
                // create if it does not exist
                if (create)
                {
                    iConstr = CreateInteractionConstraint(mountingReg);
                }
            }

            return iConstr;
        }


        // creates interaction constraint anchored to the first child of the frame
        public static Entity CreateInteractionConstraint(Entity parent)
        {
            // The loop takes only the first child and anchors the new constraint before it,
            // placing it above the region's current content. A parent with no children gives a
            // template without an anchor.
            Entity template = parent.getModel().createEntityTemplate();
            EntityEnumeration en = parent.childEntities();
            while (en.hasMoreElements())
            {
                Entity firstChild = en.next();
                template.setObjectPropertyValue("anchorBefore", firstChild);
                break;
            }

            Entity iConstraint = parent.createChildEntity("SD20_InteractionConstraint", template);
            if (iConstraint == null)
            {
                throw new Exception("CreateInteractionConstraint: Cannot create interaction constraint!");
            }

            // Gives the new inner constraint the $name "text" and ignores a veto.
            Entity constraint = CreateConstraint(iConstraint);
            if (constraint != null)
            {
                try
                {
                    constraint.setPropertyValue("$name", "text");
                }
                catch (VetoException e)
                {
                }
            }
            return iConstraint;
        }


        /// <summary>
        /// Rejects anything that is not an SD20_StateInvariant with an ArgumentException, then
        /// deletes its first Constraint child if there is one, ignoring a veto.
        /// </summary>
        public static void DeleteStateInvariantConstraint(Entity parent)
        {
            string meta = parent.getUniqueName().getMetaclass();
            if (!"SD20_StateInvariant".Equals(meta))
            {
                throw new ArgumentException("DeleteStateInvariantConstraint: Parent must be a state invariant!");
            }
            Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(
                parent, "Constraint");
            if (constraint != null)
            {
                try
                {
                    constraint.delete();
                }
                catch (VetoException e)
                {
                }
            }
        }


        /*
        // returns a constraint entity represented by 'constraint' element
        // visible in Outline Window (Java: ValueSpecification Constraint.getSpecification())
        */
        public static Entity GetStateInvariantConstraint(Entity stateInvariant)
        {
            // Validates the same metaclass, then returns the first Constraint child, or null when
            // the invariant has none.
            string meta = stateInvariant.getUniqueName().getMetaclass();
            if (!"SD20_StateInvariant".Equals(meta))
            {
                throw new ArgumentException("GetStateInvariantConstraintValueSpecification: Parameter must be a state invariant!");
            }
            return ModelSearchHelper.FindFirstChildEntityByMetaclass(
                stateInvariant, "Constraint");
        }


        /// <summary>
        /// Gathers the state invariants and interaction constraints under the lifeline, then clears
        /// the whole property cache of both the owner and its Constraint child. Owners without a
        /// Constraint keep their cache. The casts throw InvalidCastException for an entity that is
        /// not a PropertyCache.
        /// </summary>
        public static void UpdateConstraints(Entity lifeline)
        {
            // clear constraint cache
            ArrayList sssAndICs = new ArrayList();
            sssAndICs.AddRange(ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline, "SD20_StateInvariant", true, true));
            sssAndICs.AddRange(ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline, "SD20_InteractionConstraint", true, true));

            foreach (Entity sssOrIC in sssAndICs)
            {
                Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(sssOrIC, "Constraint");
                if (constraint != null)
                {
                    ((PropertyCache)constraint).ClearPropertyCache(null, true);
                    ((PropertyCache)sssOrIC).ClearPropertyCache(null, true);
                }
            }
        }


        // --------- EXECUTION SPECIFICATION ---------

        public static void CreateExecutionOnLifeline(Entity lifeline, Entity anchorBefore,
            out Entity execution, out Entity invocation)
        {
            // A template is made only when an anchor is given; otherwise the execution is created
            // with a null template.
            Entity anchorT = null;
            if (anchorBefore != null)
            {
                anchorT = anchorBefore.getModel().createEntityTemplate();
                anchorT.setObjectPropertyValue("anchorBefore", anchorBefore);
            }
            execution = null;
            try
            {
                // A vetoed creation leaves execution null, and the else branch below then also
                // returns a null invocation.
                execution = lifeline.createChildEntity("SD20_ExecutionSpecification", anchorT);
            }
            catch (VetoException e)
            {
            }
            if (execution != null)
            {
                AfterCreateExecutionOnLifeline(execution, out invocation);
            }
            else
            {
                invocation = null;
            }
        }


        /// <summary>
        /// Creates the sending invocation directly under the enclosing SD20_Interaction, which
        /// makes it a found invocation by IsFoundInvocation's rule, and points it at the
        /// execution's UIN. The execution's back-pointer is not set here; GetSendInvocation
        /// rebuilds it later on demand.
        /// </summary>
        public static void AfterCreateExecutionOnLifeline(Entity execution, out Entity invocation)
        {
            Entity operandOrInteraction = ModelSearchHelper.FindParentByMetaclass(execution, "SD20_Interaction", false);
            invocation = null;
            try
            {
                invocation = operandOrInteraction.createChildEntity("SD20_Int_InvocationSpecification", null);
            }
            catch (VetoException e)
            {
            }
            if (invocation != null)
            {
                SetMessageDestinationUIN(invocation, execution.getUniqueName().getUin());
            }
        }

        /// <summary>
        /// Same as CreateExecutionOnLifeline, but the execution goes into a mounting region, with
        /// the invocation created by AfterCreateExecutionOnMountingReg.
        /// </summary>
        public static void CreateExecutionOnMountingReg(Entity mountingReg, Entity anchorBefore,
            out Entity execution, out Entity invocation)
        {
            Entity anchorT = null;
            if (anchorBefore != null)
            {
                anchorT = anchorBefore.getModel().createEntityTemplate();
                anchorT.setObjectPropertyValue("anchorBefore", anchorBefore);
            }
            execution = null;
            try
            {
                execution = mountingReg.createChildEntity("SD20_ExecutionSpecification", anchorT);
            }
            catch (VetoException e)
            {
            }
            if (execution != null)
            {
                AfterCreateExecutionOnMountingReg(execution, out invocation);
            }
            else
            {
                invocation = null;
            }
        }


        /// <summary>
        /// The execution's parent must be a mounting region that has a mounting link. The
        /// invocation is created under the linked frame, so for an interaction operand it counts as
        /// a found invocation.
        /// </summary>
        public static void AfterCreateExecutionOnMountingReg(Entity execution, out Entity invocation)
        {
            Entity parent = execution.getParent();
            Entity frame = GetFrameForMountingRegion(parent);
            invocation = null;
            try
            {
                // find the mount region, create the connection invocation there
                invocation = frame.createChildEntity("SD20_Int_InvocationSpecification", null);
            }
            catch (VetoException e)
            {
            }
            if (invocation != null)
            {
                SetMessageDestinationUIN(invocation, execution.getUniqueName().getUin());
            }
        }




        // --------- INVOCATION SPECIFICATION ---------


        public static Entity CreateMessage(Entity source, Entity destination,
            Entity sourceAnchorBefore, Entity destAnchorBefore,
            out Entity invocation, out Entity execution)
        {
            // Stays null unless the invocation, the execution and the UIN link all succeed.
            Entity message = null;

            // source for invocation
            Entity sourceT = null;
            if (sourceAnchorBefore != null)
            {
                sourceT = sourceAnchorBefore.getModel().createEntityTemplate();
                sourceT.setObjectPropertyValue("anchorBefore", sourceAnchorBefore);
            }

            invocation = null;
            try
            {
                // create invocation specification in the column of the execution specification or in 'interaction'
                invocation = source.createChildEntity("SD20_Int_InvocationSpecification", sourceT);
            }
            catch (VetoException e)
            {
            }
            // The destination template is always created, even when destAnchorBefore is null,
            // because GetActualMessageDestination and the anchor step read anchors from it and may
            // add to it.
            if (invocation != null)
            {
                // destination (and adornments) for execution
                Entity destT = source.getModel().createEntityTemplate();
                destT.setObjectPropertyValue("anchorBefore", destAnchorBefore);

                // this may return a mounting region
                Entity rightColumn = GetActualMessageDestination(invocation, destination, destT);

                execution = null;
                try
                {
                    // the execution is appended either to a lifeline or to mounting region
                    execution = rightColumn.createChildEntity("SD20_ExecutionSpecification", destT);

                    // set UIN of the execution specification to the invocation as destination
                    SetMessageDestinationUIN(invocation, execution.getUniqueName().getUin());

                    // Returns the invocation's first SD20_Message child. If the execution creation
                    // is vetoed, the invocation stays in the model without a receive UIN, and
                    // execution remains null.
                    message = GetInvocationMessage(invocation);
                }
                catch (VetoException e)
                {
                }
            }
            else
            {
                execution = null;
            }
            return message;
        }



        // 'invocation' is the invocation specification to be appended
        // 'destination' is the end point of the message to be appended
        // 'destTemplate' holds the anchor of destination (BEFORE or AFTER ptoperty)
        public static Entity GetActualMessageDestination(Entity invocation, Entity destination, Entity destTemplate)
        {
            // message to be appended on a completed invocation - this is a call to object
            // which is not influenced by the interaction frames
            if (IsFoundInvocation(invocation))
            {
                // A found invocation sends straight to the requested destination, and no frame is
                // tied for it.
                return destination;
            }

            // decide whether the destination lifeline has to be tied to the source
            Entity source = invocation;
            // The mounting region that encloses the sending invocation, if there is one, decides
            // later whether the destination side must be mounted in the same frame.
            Entity parentInvocationMountReg =
                ModelSearchHelper.FindParentByMetaclass(source, "SD20_Int_MountingRegion");

            Entity lifelineSource = source;
            Entity lifelineDest = ModelSearchHelper.FindParentByMetaclass(destination, "SD20_Lifeline", true);
            // Climbs from the invocation until the current entity's lifeline is the destination's
            // lifeline. An execution is replaced by its sender, which follows call chains back, or
            // kept when that sender is a found invocation. A region becomes the current entity,
            // and reaching a lifeline jumps straight to the destination lifeline. For example, for
            // an invocation in region R on A sent to B, the climb goes from the invocation to R
            // and then to B.
            while (lifelineDest != ModelSearchHelper.FindParentByMetaclass(lifelineSource, "SD20_Lifeline", true))
            {
                Entity parent = lifelineSource.getParent();
                string pm = parent.getUniqueName().getMetaclass();
                if ("SD20_ExecutionSpecification".Equals(pm))
                {
                    lifelineSource = GetSendInvocation(parent);
                    if (IsFoundInvocation(lifelineSource))
                    {
                        // We have a found execution for which we wish to find actual destination. However, if this execution
                        // is asynchronous we want to make it visible. If we kept the corresponding send invocation's owner, 
                        // it would be hidden (send invocation is always hidden for found executions). Therefore we 
                        // use the execution, leading to the anchoring to the execution. 
                        lifelineSource = parent;
                    }
                }
                else if ("SD20_Lifeline".Equals(pm))
                {
                    lifelineSource = lifelineDest;
                    break;
                }
                else if ("SD20_Int_MountingRegion".Equals(pm))
                {
                    lifelineSource = parent;
                }
            }

            // determine whether we need to correct the destination anchor to a SSS easily
            bool needsAsynchCorect = NeedsToBeAsynchCorrected(invocation, lifelineSource);
            if (needsAsynchCorect)
            {
                lifelineSource = FindFirstParent(lifelineSource, "SD20_Lifeline", "SD20_Int_MountingRegion");
            }

            // When the invocation sits inside a frame and that frame is not yet on the destination
            // lifeline, TieFrame mounts it there. It uses the template's anchorBefore, or else
            // anchorAfter with before set to false, and the new region becomes the column. If the
            // frame is already there, its region is used only when it lies inside the current
            // column.
            if (parentInvocationMountReg != null)
            {
                Entity frame = GetFrameForMountingRegion(parentInvocationMountReg);
                if (!IsFrameTiedTo(frame, lifelineDest))
                {
                    Entity anchor = null;
                    bool calculateBefore = true;

                    if (destTemplate != null)
                    {
                        anchor = destTemplate.getObjectPropertyValue("anchorBefore") as Entity;
                        if (anchor == null)
                        {
                            anchor = destTemplate.getObjectPropertyValue("anchorAfter") as Entity;
                            calculateBefore = false;
                        }
                    }
                    lifelineSource = TieFrame(frame, lifelineSource, anchor as Entity, calculateBefore, true);
                }
                else
                {
                    Entity mountingReg =
                        GetMountingRegionForFrame(frame, lifelineDest);
                    if (IsNested(mountingReg, lifelineSource))
                    {
                        lifelineSource = mountingReg;
                    }
                }
            }

            if (needsAsynchCorect)
            {
                // Anchor resolution comes last, once the final column is known, because the
                // processor is built from that column.
                CorrectMessageDestinationAnchorToAsynch(invocation, destination, lifelineSource, destTemplate);
            }
            return lifelineSource;
        }


        // runs just once on each message - while tiling all fragments in the hierarchy, refreshes anchors on all
        // messages
        public static bool NeedsToBeAsynchCorrected(Entity source, Entity destination)
        {
            // Walks up the chain of senders, starting from an execution's own sender. It returns
            // true at the first asynchronous sender. It stops with false on reaching destination,
            // a found invocation, or an invocation with no enclosing execution. For example, a
            // synchronous call made inside an execution that an asynchronous message started gives
            // true.
            string sourceMeta = source.getUniqueName().getMetaclass();
            // this seems to not need asynch correct at first, but it may given the rest of the loop. Let's see:
            if ("SD20_ExecutionSpecification".Equals(sourceMeta))
            {
                source = GetSendInvocation(source);
            }
            while (true)
            {
                if (IsAsynchronous(source))
                {
                    return true;
                }
                if (destination == source ||
                    IsFoundInvocation(source))
                {
                    break;
                }
                Entity execution = ModelSearchHelper.FindParentByMetaclass(source, "SD20_ExecutionSpecification");
                if (execution == null)
                {
                    break;
                }
                source = GetSendInvocation(execution);
            }
            return false;
        }


        // fixes asynch method call messages that need a start anchor:
        // StateInvariantStart - if this is a send invocation and the corresponding execution is 
        // the first subelement of the second one
        // Before/After - in any other case
        public static void CorrectMessageDestinationAnchorToAsynch(Entity invocation, Entity destination, Entity actualDestination, Entity template)
        {
            // Without a template, nothing is adjusted. A processor stored in the template under
            // anchor_processor is reused; otherwise one is built from the actual column and the
            // invocation. Any messageSort other than "synchCall", null included, counts as
            // asynchronous.
            if (template != null)
            {
                AnchorProcessor processor = template.getObjectPropertyValue("anchor_processor") as AnchorProcessor;
                if (processor == null)
                {
                    Entity lifeline = FindFirstParent(actualDestination,
                            "SD20_Lifeline", "SD20_Int_InvocationSpecification", 
                            "SD20_ExecutionSpecification", "SD20_Int_MountingRegion");
                    processor = new AnchorProcessor(actualDestination, invocation, null, false);
                }

                bool isAsynch = ("synchCall" != invocation.getPropertyValue("messageSort"));
                processor.resolveAnchor(destination, template, isAsynch);
            }
        }


        /// <summary>
        /// Decides order by scanning first's parent's children, and whichever of the two appears
        /// first wins. A null argument gives false. If second is not a sibling, first being present
        /// is enough for true.
        /// </summary>
        public static bool IsFirstAboveSecond(Entity first, Entity second)
        {
            if (first == null || second == null) return false;

            Entity parent = first.getParent();
            EntityEnumeration en = parent.childEntities();
            while (en.hasMoreElements())
            {
                Entity e = en.next();
                if (e == first) return true;
                if (e == second) return false;
            }
            return false;
        }


        // --------- COMMUNICATION ---------


        public static void CreateCommunication(Entity lifeline1, Entity lifeline2)
        {
            // The link is owned by lifeline1 and points at lifeline2, so
            // GetCommunication(lifeline1, lifeline2) finds it with forward set to true. Existing
            // links are not checked, so a second call makes another link unless the model vetoes
            // it.
            Entity template = TemplateHelper.CreateTemplateForLink(lifeline1, lifeline2);
            try
            {
                lifeline1.createChildEntity("SD20_Int_CommunicationLink", template);
            }
            catch (VetoException e)
            {
            }
        }


        // --------- COMBINED FRAGMENTS ---------


        public static Entity GetCombinedFragmentOperatorHolder(Entity combinedFragment)
        {
            // The first operator holder in child order. The plural method below returns all of
            // them with the flag set to false.
            return ModelSearchHelper.FindFirstChildEntityByMetaclass(combinedFragment, "SD20_Int_OperatorHolder");
        }


        public static IList GetCombinedFragmentOperatorHolders(Entity combinedFragment)
        {
            return ModelSearchHelper.FindChildEntitiesByMetaclass(combinedFragment, "SD20_Int_OperatorHolder", false);
        }


        /*
         * 
         * Operator of a combined fragment
         * 
         */

        public static string GetOperatorHolderOperator(Entity operatorHolder)
        {
            // Raw property strings with no parsing; null when the property is unset.
            string retVal = operatorHolder.getPropertyValue("operator");
            return retVal;
        }

        public static string GetOperatorHolderArguments(Entity operatorHolder)
        {
            string retVal = operatorHolder.getPropertyValue("arguments");
            return retVal;
        }


        // --------- TOOLS ---------


        public static bool IsEntityFrame(Entity subj)
        {
            // Frames are interaction uses, interaction operands and combined fragments; the
            // interaction itself is not a frame.
            string meta = subj.getUniqueName().getMetaclass();
            if ("SD20_InteractionUse".Equals(meta) ||
                "SD20_InteractionOperand".Equals(meta) ||
                "SD20_CombinedFragment".Equals(meta))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Climbs through the ancestors of child that have parent's metaclass and returns true when
        /// parent is one of them. For example, a region under lifeline B checked against B gives
        /// true.
        /// </summary>
        public static bool IsNested(Entity child, Entity parent)
        {
            Entity current = child;
            string meta = parent.getUniqueName().getMetaclass();
            while ((current = ModelSearchHelper.FindParentByMetaclass(current, meta, false)) != null)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Tests child itself first, then each parent recursively. It returns the first entity
        /// whose metaclass is in metas, or null after the root.
        /// </summary>
        public static Entity FindFirstParent(Entity child, params string[] metas)
        {
            if (child == null)
            {
                return null;
            }

            string childMeta = child.getUniqueName().getMetaclass();
            if (Array.IndexOf(metas, childMeta) >= 0)
            {
                return child;
            }
            return FindFirstParent(child.getParent(), metas);
        }


        /// <summary>
        /// Iterative form that returns the index in metas of the metaclass that matched, and stores
        /// the matching entity in foundEntityContainer[0] when a container is given. For example,
        /// with metas {SD20_Lifeline, SD20_Int_MountingRegion}, starting from an execution inside a
        /// region gives 1. child must be non-null, and no match throws.
        /// </summary>
        public static int FindFirstParent(Entity child, Entity[] foundEntityContainer, params string[] metas)
        {
            Entity current = child;
            do
            {
                string currMeta = current.getUniqueName().getMetaclass();
                for (int i = 0; i < metas.Length; i++)
                {
                    if (metas[i].Equals(currMeta))
                    {
                        if (foundEntityContainer != null)
                        {
                            foundEntityContainer[0] = current;
                        }
                        return i;
                    }
                }
                current = current.getParent();
            }
            while (current != null);

            throw new Exception("Cannot find any of parent with desired metas");
        }


        /// <summary>
        /// Only the direct parent counts: an invocation under the interaction or an operand is
        /// found, while one under a region, a lifeline or an execution is not.
        /// </summary>
        public static bool IsFoundInvocation(Entity invocation)
        {
            string parentMeta = invocation.getParent().getUniqueName().getMetaclass();
            if ("SD20_Interaction".Equals(parentMeta) ||
                "SD20_InteractionOperand".Equals(parentMeta))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// True when no SD20_ExecutionSpecification encloses the invocation at any depth.
        /// </summary>
        public static bool IsChainInvocation(Entity invocation)
        {
            return null == ModelSearchHelper.FindParentByMetaclass(invocation, "SD20_ExecutionSpecification");
        }


        /// <summary>
        /// An execution inherits the found status of its sender, which GetSendInvocation may first
        /// have to rebuild.
        /// </summary>
        public static bool IsFoundExecution(Entity execution)
        {
            Entity invocation = GetSendInvocation(execution);
            return IsFoundInvocation(invocation);
        }


        public static bool IsChainExecution(Entity execution)
        {
            Entity invocation = GetSendInvocation(execution);
            return IsChainInvocation(invocation);
        }


        /// <summary>
        /// Returns the child just before subject in its parent, or null when subject comes first or
        /// is not found.
        /// </summary>
        public static Entity GetPreviousSibling(Entity subject)
        {
            Entity prev = null;
            EntityEnumeration en = subject.getParent().childEntities();
            while (en.hasMoreElements())
            {
                Entity e = en.next();
                if (e == subject)
                {
                    return prev;
                }
                prev = e;
            }
            return null;
        }

        /// <summary>
        /// Returns the child just after subject, or null when subject is last or not found.
        /// </summary>
        public static Entity GetNextSibling(Entity subject)
        {
            EntityEnumeration en = subject.getParent().childEntities();
            while (en.hasMoreElements())
            {
                Entity e = en.next();
                if (e == subject)
                {
                    if (en.hasMoreElements())
                    {
                        return en.next();
                    }
                    return null;
                }
            }
            return null;
        }


        /// <summary>
        /// An execution is judged by its sender. Any messageSort other than "synchCall", including
        /// a missing one, counts as asynchronous.
        /// </summary>
        public static bool IsAsynchronous(Entity subject)
        {
            if ("SD20_ExecutionSpecification".Equals(subject.getUniqueName().getMetaclass()))
            {
                subject = GetSendInvocation(subject);
            }
            string sort = subject.getPropertyValue("messageSort");
            return !"synchCall".Equals(sort);
        }


        /// <summary>
        /// Climbs alternately from an execution to its sender and from an invocation to its
        /// enclosing execution, until it reaches an execution whose sender is found. An invocation
        /// with no enclosing execution gives null.
        /// </summary>
        public static Entity FindFoundExecution(Entity subject)
        {
            string meta = subject.getUniqueName().getMetaclass();
            if ("SD20_ExecutionSpecification".Equals(meta))
            {
                if (IsFoundExecution(subject))
                {
                    return subject;
                }
                Entity invocation = GetSendInvocation(subject);
                return FindFoundExecution(invocation);
            }
            if ("SD20_Int_InvocationSpecification".Equals(meta))
            {
                Entity parentExecution = ModelSearchHelper.FindParentByMetaclass(subject, "SD20_ExecutionSpecification");
                return parentExecution == null ? null : FindFoundExecution(parentExecution);
            }
            return null;
        }
        
        
        /// <summary>
        /// Same climb as FindFoundExecution, but it stops at the first execution whose sender has
        /// no enclosing execution, which is the top of a call chain.
        /// </summary>
        public static Entity FindChainExecution(Entity subject)
        {
            string meta = subject.getUniqueName().getMetaclass();
            if ("SD20_ExecutionSpecification".Equals(meta))
            {
                if (IsChainExecution(subject))
                {
                    return subject;
                }
                Entity invocation = GetSendInvocation(subject);
                return FindChainExecution(invocation);
            }
            if ("SD20_Int_InvocationSpecification".Equals(meta))
            {
                return FindChainExecution(
                    ModelSearchHelper.FindParentByMetaclass(subject, "SD20_ExecutionSpecification"));
            }
            return null;
        }
        
        // --------- SEQUENCE NUMBERING ---------


        public static void RecalculateSequenceNumbers(Entity interaction)
        {
            // Every cached-number write carries the do_not_parse_sequence_number flag through this
            // template. The chain pass must run first, because nested numbers are built from the
            // chain numbers it writes.
            Entity template = interaction.getModel().createEntityTemplate();
            template.setObjectPropertyValue("do_not_parse_sequence_number", true);
            RecalculateChainSequenceNumbers(interaction, template);
            RecalculateSequenceNumbersOnAllExecutions(interaction, template);
        }


        /// <summary>
        /// Orders chain executions for top-level numbering. Two executions that share a column keep
        /// their order from the first column that holds both. Otherwise the lower column index of
        /// the lifeline that met each one first comes first. For example, with columns A = [E1, E3]
        /// and B = [E2], the order is E1, E3, E2.
        /// </summary>
        private class MagicComparer : IComparer
        {
            /// <summary>
            /// One list per lifeline in lifeline order, holding chain executions top to bottom; an
            /// entry may repeat.
            /// </summary>
            private readonly ArrayList[] myColumns;
            /// <summary>
            /// Maps each chain execution to the index of the first column that met it.
            /// </summary>
            private readonly Hashtable myIndicesByRow;

            internal MagicComparer(ArrayList[] columns, Hashtable indicesByRow)
            {
                myColumns = columns;
                myIndicesByRow = indicesByRow;
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                // The same object compares equal, and null sorts before everything else.
                if (x == y) return 0;
                if (x == null) return -1;
                if (y == null) return 1;

                for (int col = 0; col < myColumns.Length; col++)
                {
                    if (myColumns[col].Contains(x) && myColumns[col].Contains(y))
                    {
                        // IndexOf gives the first occurrence, so a chain that repeats in a column
                        // is placed by its earliest position.
                        if (myColumns[col].IndexOf(x) >= myColumns[col].IndexOf(y))
                        {
                            return 1;
                        }
                        return -1;
                    }
                }

                // Every execution passed to Sort was given a column index when first seen, so both
                // lookups unbox an int.
                int xRow = (int)myIndicesByRow[x];
                int yRow = (int)myIndicesByRow[y];
                if (xRow >= yRow) return 1;
                return -1;
            }

            #endregion
        }


        /// <summary>
        /// Treats each lifeline as a column, lists the chain executions met down each column, sorts
        /// them with MagicComparer, and numbers their senders 1, 2, 3 and so on. An interaction
        /// with no lifelines is left as it is.
        /// </summary>
        public static void RecalculateChainSequenceNumbers(Entity interaction, Entity template)
        {
            // these lifelines are topmost
            IList lifelines = GetLifelines(interaction);

            if (lifelines.Count == 0)
            {
                return;
            }

            // top ordering is born by the column ordering
            ArrayList[] allCols = new ArrayList[lifelines.Count];

            // list of all topmost execution specifications
            ArrayList allExecutions = new ArrayList();
            Hashtable indicesByExecution = new Hashtable();

            // lifelines correspond with columns, go through them
            for (int i = 0; i < allCols.Length; i++)
            {
                // here we get all execution specifications inside this column and the invocations
                // sent straight from it, top to bottom
                IList unsortedChildren = FindColumnEntities(lifelines[i] as Entity, new ArrayList());
                // A column with nothing in it stays as an empty list, so MagicComparer can still
                // test it with Contains.
                allCols[i] = new ArrayList(unsortedChildren.Count);

                if (unsortedChildren.Count == 0)
                {
                    continue;
                }

                // filter only topmost execution specifications, fill 'allCols'
                foreach (Entity unsorted in unsortedChildren)
                {
                    // Nested executions collapse to their chain execution, so one chain may appear
                    // many times in a column; its column index is taken from the first lifeline
                    // that meets it.
                    // A send from the column stands for the chain its receive execution starts.
                    Entity topExec = "SD20_Int_InvocationSpecification".Equals(unsorted.getUniqueName().getMetaclass())
                        ? GetReceiveExecution(unsorted) : FindChainExecution(unsorted);

                    // A null here, from an unresolved receive UIN, is stored like any other entry.
                    allCols[i].Add(topExec);

                    // this execution has no column index for sorting all messages (columns
                    // are ordered, we need to put all messages in the same order)
                    if (!indicesByExecution.Contains(topExec))
                    {
                        indicesByExecution.Add(topExec, i);
                    }

                    // filter duplications
                    if (!allExecutions.Contains(topExec))
                    {
                        allExecutions.Add(topExec);
                    }
                }
            }

            // sort all topmost execution specifications
            if (allExecutions.Count > 1)
            {
                // Sorting is skipped for zero or one execution, since the order cannot change.
                allExecutions.Sort(new MagicComparer(allCols, indicesByExecution));
            }

            int count = 1;
            // first goes through all invocations, than goes down on the next level
            // this is guarded by a duplicity test
            ArrayList notToBeOverriden = new ArrayList();
            foreach (Entity execution in allExecutions)
            {
                // first numbering level: all top... synchCalls plus messages
                Entity invocation = GetSendInvocation(execution);

                // A sender with call_literalSequenceNumberComponent keeps that literal, uses no
                // count, and reserves the literal so later automatic numbers skip it. For example,
                // with E1, E2 (literal "2") and E3 in order, the numbers are "1", "2" and "3". A
                // literal only reserves its number for executions sorted after it.
                string prevSequenceNumber = invocation.getPropertyValue("call_cachedSequenceNumber");
                string newSequenceNumber = count.ToString();
                string literalSequenceNumber = invocation.getPropertyValue("call_literalSequenceNumberComponent");
                if (literalSequenceNumber != null)
                {
                    notToBeOverriden.Add(literalSequenceNumber);
                    newSequenceNumber = literalSequenceNumber;
                }
                else
                {
                    ++count;
                }

                // The value is written only when it differs, so unchanged invocations are not
                // touched; a veto is ignored.
                if (!newSequenceNumber.ToString().Equals(prevSequenceNumber))
                {
                    try
                    {
                        invocation.setPropertyValue("call_cachedSequenceNumber", newSequenceNumber, template);
                    }
                    catch (VetoException e)
                    {
                    }
                }

                // Moves count past every literal reserved so far, so an automatic number never
                // repeats one of them.
                while (notToBeOverriden.Contains(count.ToString()))
                {
                    ++count;
                }
            }
        }


        // Executions and invocations under parent in their order, not looking inside them.
        private static IList FindColumnEntities(Entity parent, IList result)
        {
            // Walks children depth first in document order, stopping at executions and invocations
            // and going into everything else, such as mounting regions. For example, a lifeline
            // holding [E1, R{E2, I3}, E4] gives [E1, E2, I3, E4].
            EntityEnumeration en = parent.childEntities();
            while (en.hasMoreElements())
            {
                Entity child = en.next();
                string meta = child.getUniqueName().getMetaclass();
                if ("SD20_ExecutionSpecification".Equals(meta) || "SD20_Int_InvocationSpecification".Equals(meta))
                {
                    result.Add(child);
                }
                else
                {
                    FindColumnEntities(child, result);
                }
            }
            return result;
        }


        public static void RecalculateSequenceNumbersOnAllExecutions(Entity interaction, Entity template)
        {
            // Although the variable is named invocations, it holds chain executions, each numbered
            // from its sender's cached top-level number.
            ICollection invocations = FindChainExecutions(interaction);

            if (invocations.Count == 0)
            {
                return;
            }
            foreach (Entity invocation in invocations)
            {
                RecalculateSequenceNumbersOnExecution(invocation, template);
            }
        }


        /// <summary>
        /// Builds each nested invocation's number from the parent's number, a dot, and either its
        /// literal component or subCount, then recurses into its receive execution. For example,
        /// parent "3" with I1, I2 (literal "x") and I3 gives "3.1", "3.x" and "3.3", because
        /// subCount also advances past literals. A null parent number yields an empty prefix, such
        /// as ".1".
        /// </summary>
        public static void RecalculateSequenceNumbersOnExecution(Entity execution, Entity template)
        {
            Entity invocation = GetSendInvocation(execution);
            string parentNumber = invocation.getPropertyValue("call_cachedSequenceNumber");

            int subCount = 1;
            IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(execution, "SD20_Int_InvocationSpecification", true, true);
            foreach (Entity subInvocation in invocations)
            {
                StringBuilder newNumber = new StringBuilder(parentNumber);
                newNumber.Append(".");

                string literalSequenceNumber = subInvocation.getPropertyValue("call_literalSequenceNumberComponent");
                if (literalSequenceNumber != null)
                {
                    newNumber.Append(literalSequenceNumber);
                }
                else
                {
                    newNumber.Append(subCount);
                }

                string prevNumber = subInvocation.getPropertyValue("call_cachedSequenceNumber");

                if (!newNumber.ToString().Equals(prevNumber))
                {
                    try
                    {
                        subInvocation.setPropertyValue("call_cachedSequenceNumber", newNumber.ToString(), template);
                    }
                    catch (VetoException e)
                    {
                    }
                }

                // Recursion depth follows the call nesting, one level per receive execution.
                Entity subExecution = GetReceiveExecution(subInvocation);
                RecalculateSequenceNumbersOnExecution(subExecution, template);
                ++subCount;
            }
        }


        public static void UpdateSequenceNumbersOnAllExecutions(Entity interaction)
        {
            // Clears only the call_cachedSequenceNumber cache entry on the nested invocations of
            // every execution in the interaction; no number is computed here.
            IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_ExecutionSpecification", true);
            foreach (Entity invocation in invocations)
            {
                UpdateSequenceNumbersOnExecution(invocation);
            }
        }


        public static void UpdateSequenceNumbersOnExecution(Entity execution)
        {
            // The cast requires every nested invocation to be a PropertyCache.
            IList invocations = ModelSearchHelper.FindChildEntitiesByMetaclass(execution, "SD20_Int_InvocationSpecification", true, true);
            foreach (Entity subInvocation in invocations)
            {
                ((PropertyCache)subInvocation).ClearPropertyCache("call_cachedSequenceNumber");
            }
        }



        // --------- GUI ---------

        // reverses an enumeration
        public static IList GetReverseChildList(Enumeration en)
        {
            // Inserting at index 0 puts the last element first, at a cost that grows with the
            // square of the list length.
            ArrayList list = new ArrayList();
            while (en.hasMoreElements())
            {
                list.Insert(0, en.nextElement());
            }
            return list;
        }

        /// <summary>
        /// Searches children last to first, depth first, so the deepest and latest eligible entity
        /// wins, and the parent itself qualifies only if no descendant does. Lifelines, executions
        /// and regions of interaction operands are eligible. For example, a lifeline holding [E1,
        /// E2{E3}] gives E3.
        /// </summary>
        public static Entity GetLastAppropriateMessageSource(Entity parent)
        {
            string meta = parent.getUniqueName().getMetaclass();
            IList allChildren = GetReverseChildList(parent.childEntities());
            for (int i = 0; i < allChildren.Count; i++)
            {
                Entity retVal = GetLastAppropriateMessageSource(allChildren[i] as Entity);
                if (retVal != null)
                {
                    return retVal;
                }
            }
            switch (meta)
            {
                case "SD20_Lifeline":
                case "SD20_ExecutionSpecification":
                    return parent;
                case "SD20_Int_MountingRegion":
                    Entity interactionFrame = GetFrameForMountingRegion(parent);
                    // A region of a combined fragment or an interaction use is not eligible
                    // itself, but its children were already searched above.
                    if ("SD20_InteractionOperand".Equals(interactionFrame.getUniqueName().getMetaclass()))
                    {
                        return parent;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Joins the direct arguments' stringValue with ", ", so arguments "a" and "b" give "a, b".
        /// An empty join, including one with no arguments, returns null.
        /// </summary>
        public static string GetMessageArgumentsAsString(Entity invocation)
        {
            StringBuilder retVal = new StringBuilder();
            IList args = ModelSearchHelper.FindChildEntitiesByMetaclass(invocation, "SD20_Int_Message_Argument", false);
            for (int i = 0; i < args.Count; i++)
            {
                Entity arg = args[i] as Entity;
                retVal.Append(arg.getPropertyValue("stringValue"));
                if (i < args.Count - 1)
                {
                    retVal.Append(", ");
                }
            }
            if (retVal.Length > 0)
            {
                return retVal.ToString();
            }
            return null;
        }

        /// <summary>
        /// Deletes each direct argument on its own, so one veto does not stop the others.
        /// </summary>
        public static void DeleteAllMessageArguments(Entity invocation)
        {
            IList args = ModelSearchHelper.FindChildEntitiesByMetaclass(invocation, "SD20_Int_Message_Argument", false);
            foreach (Entity arg in args)
            {
                try
                {
                    arg.delete();
                }
                catch (VetoException e)
                {
                }
            }
        }

        /// <summary>
        /// Splits on commas and trims each part, so "a, b" gives "a" and "b", and an empty string
        /// gives one empty argument. Existing arguments stay, so replacing them needs
        /// DeleteAllMessageArguments first.
        /// </summary>
        public static void AddMessageArguments(Entity invocation, string stringValues)
        {
            string[] vals = stringValues.Split(',');
            for (int i = 0; i < vals.Length; i++)
            {
                AddMessageArgument(invocation, vals[i].Trim());
            }
        }

        /// <summary>
        /// The argument's value reaches createChildEntity only through the ElementProperties table
        /// in the template.
        /// </summary>
        public static void AddMessageArgument(Entity invocation, string stringValue)
        {
            Entity template = invocation.getModel().createEntityTemplate();
            Hashtable properties = new Hashtable();
            properties["stringValue"] = stringValue;
            template.setObjectPropertyValue("ElementProperties", properties);
            try
            {
                invocation.createChildEntity("SD20_Int_Message_Argument", template);
            }
            catch (VetoException e)
            {
            }
        }

        /// <summary>
        /// A UIN is resolved directly. Any other string is looked up as a qualified name, and only
        /// when the invocation has a receive execution. An existing link is retargeted with its
        /// source kept; otherwise a new link is made. When nothing is resolved, the old link is
        /// removed and false is returned.
        /// </summary>
        public static bool SetLinkToOperation(Entity invocation, string operationUIN)
        {
            Entity operation = null;
            if (IsUIN(operationUIN))
            {
                operation = invocation.getModel().findElement(operationUIN) as Entity;
            }
            else
            {
                Entity receiveExecution = GetReceiveExecution(invocation);
                if (receiveExecution != null)
                {
                    Entity lifeline = ModelSearchHelper.FindParentByMetaclass(receiveExecution, "SD20_Lifeline", true);
                    Entity type = GetType(lifeline);
                    operation = ProjectUtils.FindEntityByQName(operationUIN, invocation);
                }
            }
            if (operation != null)
            {
                Entity link = GetLinkToOperation(invocation);
                if (link == null)
                {
                    Entity template = TemplateHelper.CreateTemplateForLink(invocation, operation);
                    try
                    {
                        return invocation.createChildEntity(
                                "SD20_Message_LinkToSignatureNamedElement", template) != null;
                    }
                    catch (VetoException)
                    {

                        return false;
                    }
                }
                else
                {
                    try
                    {
                        return link.setParticipants(link.Source as Entity, operation);
                    }
                    catch (VetoException)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Returns false even when an old link was deleted, so callers cannot tell
                // "cleared" from "failed".
                DeleteLinkToOperation(invocation);
                return false;
            }
        }

        public static bool DeleteLinkToOperation(Entity invocation)
        {
            return DeleteLinkToEntity(invocation, "SD20_Message_LinkToSignatureNamedElement");
        }

        public static Entity GetLinkToOperation(Entity invocation)
        {
            return GetLinkToEntity(invocation, "SD20_Message_LinkToSignatureNamedElement");
        }

        /// <summary>
        /// Formats the operation's $name and its owner's $qualified_name. For example, operation
        /// run in a class named pkg.Worker gives "run() from pkg.Worker".
        /// </summary>
        public static string GetSignature(Entity invocation)
        {
            Entity link = GetLinkToOperation(invocation);
            if (link == null)
            {
                return null;
            }
            Entity target = link.Destination as Entity;
            string operationName = target.getPropertyValue("$name");
            string fqn = target.getParent().getPropertyValue("$qualified_name");
            StringBuilder retVal = new StringBuilder(operationName);
            retVal.Append("() from ").Append(fqn);
            return retVal.ToString();
        }

        /// <summary>
        /// Same resolve, create or retarget, and delete steps as SetLinkToOperation, for the link
        /// from an interaction use to its interaction.
        /// </summary>
        public static bool SetLinkToInteraction(Entity interactionOccurence, string interactionUIN)
        {
            Entity interaction = null;
            if (IsUIN(interactionUIN))
            {
                interaction = interactionOccurence.getModel().findElement(interactionUIN) as Entity;
            }
            else
            {
                interaction = ProjectUtils.FindEntityByQName(interactionUIN, interactionOccurence);
            }
            if (interaction != null)
            {
                Entity link = GetLinkToInteraction(interactionOccurence);
                if (link == null)
                {
                    Entity template = TemplateHelper.CreateTemplateForLink(interactionOccurence, interaction);
                    try
                    {
                        return interactionOccurence.createChildEntity(
                            "SD20_InteractionUse_LinkToInteraction", template) != null;
                    }
                    catch (VetoException)
                    {

                        return false;
                    }
                }
                else
                {
                    try
                    {
                        return link.setParticipants(link.Source as Entity, interaction);
                    }
                    catch (VetoException)
                    {
                        return false;
                    }
                }
            }
            else
            {
                DeleteLinkToInteraction(interactionOccurence);
                return false;
            }
        }


        public static bool DeleteLinkToInteraction(Entity interactionOccurence)
        {
            return DeleteLinkToEntity(interactionOccurence, "SD20_InteractionUse_LinkToInteraction");
        }


        /// <summary>
        /// This Entity overload uses SD20_InteractionUse_LinkToInteraction, a different metaclass
        /// from the ReferenceCollection overload above.
        /// </summary>
        public static Entity GetLinkToInteraction(Entity interactionOccurence)
        {
            return GetLinkToEntity(interactionOccurence, "SD20_InteractionUse_LinkToInteraction");
        }


        /// <summary>
        /// Null when the use is not linked; otherwise the target's $qualified_name.
        /// </summary>
        public static string GetInteractionOccurenceInteractionName(Entity interactionOccurence)
        {
            Entity link = GetLinkToInteraction(interactionOccurence);
            if (link == null)
            {
                return null;
            }
            Entity target = link.Destination as Entity;
            string fqn = target.getPropertyValue("$qualified_name");
            return fqn;
        }


        /// <summary>
        /// Same steps again, for a lifeline's decomposition link.
        /// </summary>
        public static bool SetLinkToDecomposition(Entity lifeline, string interactionUIN)
        {
            Entity interaction = null;
            if (IsUIN(interactionUIN))
            {
                interaction = lifeline.getModel().findElement(interactionUIN) as Entity;
            }
            else
            {
                interaction = ProjectUtils.FindEntityByQName(interactionUIN, lifeline);
            }
            if (interaction != null)
            {
                Entity link = GetLinkToDecomposition(lifeline);
                if (link == null)
                {
                    Entity template = TemplateHelper.CreateTemplateForLink(lifeline, interaction);
                    try
                    {
                        return lifeline.createChildEntity(
                            "SD20_Lifeline_LinkToDecomposition", template) != null;
                    }
                    catch (VetoException)
                    {

                        return false;
                    }
                }
                else
                {
                    try
                    {
                        return link.setParticipants(link.Source as Entity, interaction);
                    }
                    catch (VetoException)
                    {
                        return false;
                    }
                }
            }
            else
            {
                DeleteLinkToDecomposition(lifeline);
                return false;
            }
        }


        public static bool DeleteLinkToDecomposition(Entity lifeline)
        {
            return DeleteLinkToEntity(lifeline, "SD20_Lifeline_LinkToDecomposition");
        }


        public static Entity GetLinkToDecomposition(Entity lifeline)
        {
            return GetLinkToEntity(lifeline, "SD20_Lifeline_LinkToDecomposition");
        }


        /// <summary>
        /// Null when the lifeline has no decomposition link; otherwise the target's short $name,
        /// not its qualified name.
        /// </summary>
        public static string GetDecompositionName(Entity lifeline)
        {
            Entity link = GetLinkToDecomposition(lifeline);
            if (link != null)
            {
                return (link.Destination as Entity).getPropertyValue("$name");
            }
            return null;
        }

        //-----------------------------------

        public static bool SetLinkToConnectableElement(Entity lifeline, string ceUIN)
        {
            Entity ce = null;
            if (IsUIN(ceUIN))
            {
                ce = lifeline.getModel().findElement(ceUIN) as Entity;
            }
            else
            {
                ce = ProjectUtils.FindEntityByQName(ceUIN, lifeline);
            }
            if (ce != null)
            {
                Entity link = GetLinkToConnectableElement(lifeline);
                if (link == null)
                {
                    Entity template = TemplateHelper.CreateTemplateForLink(lifeline, ce);
                    try
                    {
                        return lifeline.createChildEntity(
                            "SD20_Lifeline_LinkToConnectableElement", template) != null;
                    }
                    catch (VetoException)
                    {

                        return false;
                    }
                }
                else
                {
                    try
                    {
                        return link.setParticipants(link.Source as Entity, ce);
                    }
                    catch (VetoException)
                    {
                        return false;
                    }
                }
            }
            else
            {
                DeleteLinkToConnectableElement(lifeline);
                return false;
            }
        }

        public static Entity GetLinkToConnectableElement(Entity lifeline)
        {
            return GetLinkToEntity(lifeline, "SD20_Lifeline_LinkToConnectableElement");
        }

        public static bool DeleteLinkToConnectableElement(Entity lifeline)
        {
            return DeleteLinkToEntity(lifeline, "SD20_Lifeline_LinkToConnectableElement");
        }

        public static Entity GetConnectableElement(Entity lifeline)
        {
            Entity link = GetLinkToConnectableElement(lifeline);
            if (link == null)
            {
                return null;
            }
            return link.Destination as Entity;
        }

        /// <summary>
        /// True when the linked element is registered as Part20.
        /// </summary>
        public static bool RepresentsWasSet(Entity lifeline)
        {
            Entity ce = GetConnectableElement(lifeline);
            return ce != null && "Part20".Equals(ce.getMetaInfo().TheRegistrationClass);
        }

        /// <summary>
        /// True when the linked element is a class, an interface or an association class.
        /// </summary>
        public static bool TypeWasSet(Entity lifeline)
        {
            Entity ce = GetConnectableElement(lifeline);
            if (ce != null)
            {
                string meta = ce.getMetaInfo().TheRegistrationClass;
                return "rc:design:Class20".Equals(meta)
                    || "rc:design:Interface20".Equals(meta)
                        || "rc:design:AssociationClass20".Equals(meta);
            }
            return false;
        }


        // returns classifier, not lifeline
        public static Entity GetType(Entity lifeline)
        {
            // For a part, the type is resolved from $TypeRefElement converted to an int. A
            // conversion or lookup exception is swallowed and gives null. For a classifier, the
            // linked element is itself the type.
            if (RepresentsWasSet(lifeline))
            {
                Entity part = GetConnectableElement(lifeline);
                string typeRefElement = part.getPropertyValue("$TypeRefElement");
                if (typeRefElement != null)
                {
                    try
                    {
                        return part.getModel().findElement(Convert.ToInt32(typeRefElement)) as Entity;
                    }
                    catch (System.Exception e)
                    {

                    }
                }
            }
            else if (TypeWasSet(lifeline))
            {
                return GetConnectableElement(lifeline);
            }
            return null;
        }


        // sets UIN of the class or association class representing the interaction context
        public static bool SetLinkToInteractionContext(Entity interaction, string contextUIN)
        {
            // Delegates to SetLinkToEntity with the context link metaclass.
            return SetLinkToEntity(interaction, "SD20_Interaction_LinkToContext", contextUIN,
                "rc:design:Class20");
        }


        public static Entity GetLinkToInteractionContext(Entity interaction)
        {
            return GetLinkToEntity(interaction, "SD20_Interaction_LinkToContext");
        }


        // returns the qualified uml name of the context classifier
        public static string GetInteractionContext(Entity interaction)
        {
            // Null when there is no context link; otherwise the context classifier's
            // $qualified_name.
            Entity link = GetLinkToInteractionContext(interaction);
            if (link != null)
            {
                return (link.Destination as Entity).getPropertyValue("$qualified_name");
            }
            return null;
        }


        public static bool DeleteLinkToInteractionContext(Entity interaction)
        {
            return DeleteLinkToEntity(interaction, "SD20_Interaction_LinkToContext");
        }


        public static bool SetLinkToInteractionSpecification(Entity interaction, string specificationUIN)
        {
            // Delegates to SetLinkToEntity with the specification link metaclass.
            return SetLinkToEntity(interaction, "SD20_Interaction_LinkToSpecification", specificationUIN,
                "rc:design:Operation20");
        }


        public static Entity GetLinkToInteractionSpecification(Entity interaction)
        {
            return GetLinkToEntity(interaction, "SD20_Interaction_LinkToSpecification");
        }


        public static string GetInteractionSpecification(Entity interaction)
        {
            Entity link = GetLinkToInteractionSpecification(interaction);
            if (link != null)
            {
                return (link.Destination as Entity).getPropertyValue("$qualified_name");
            }
            return null;
        }


        public static bool DeleteLinkToInteractionSpecification(Entity interaction)
        {
            return DeleteLinkToEntity(interaction, "SD20_Interaction_LinkToSpecification");
        }

        /// <summary>
        /// Resolves entityUIN as a UIN or as a qualified name, then creates the link or retargets
        /// the existing one, keeping its source. When nothing resolves, it deletes the existing
        /// link and returns DeleteLinkToEntity's result, so a cleared link reports true, unlike the
        /// specific setters above.
        /// </summary>
        public static bool SetLinkToEntity(Entity from, string linkMeta, string entityUIN, params string[] entityMetas)
        {
            Entity thatOne = null;
            if (IsUIN(entityUIN))
            {
                thatOne = from.getModel().findElement(entityUIN) as Entity;
            }
            else
            {
                thatOne = ProjectUtils.FindEntityByQName(entityUIN, from);
            }

            if (thatOne != null)
            {
                Entity link = GetLinkToEntity(from, linkMeta);
                if (link == null)
                {
                    Entity template = TemplateHelper.CreateTemplateForLink(from, thatOne);
                    try
                    {
                        link = from.createChildEntity(linkMeta, template);
                    }
                    catch (VetoException ve)
                    {

                    }
                    // A vetoed creation leaves link null, which reports false.
                    return link != null;
                }
                else
                {
                    try
                    {
                        return link.setParticipants(link.Source as Entity, thatOne);
                    }
                    catch (VetoException)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return DeleteLinkToEntity(from, linkMeta);
            }
        }

        /// <summary>
        /// The first direct child of that metaclass counts as the link.
        /// </summary>
        public static Entity GetLinkToEntity(Entity from, string linkMeta)
        {
            return ModelSearchHelper.FindFirstChildEntityByMetaclass(from, linkMeta);
        }

        /// <summary>
        /// Returns true whenever a link was found, even if its deletion was vetoed.
        /// </summary>
        public static bool DeleteLinkToEntity(Entity from, string linkMeta)
        {
            Entity link = GetLinkToEntity(from, linkMeta);
            if (link != null)
            {
                try
                {
                    link.delete();
                }
                catch (VetoException ve)
                {

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A string counts as a UIN when UinHelper.getUid returns something different from it.
        /// Callers treat every other string as a qualified name, and null as neither.
        /// </summary>
        public static bool IsUIN(string someString)
        {
            if (someString == null) { return false; }
            string uid = UinHelper.getUid(someString);
            return (!uid.Equals(someString));
        }

        //-------------------------------

        public static void InitDeleteList(Entity template)
        {
            // Replaces any earlier list with an empty one, so the entries collected for a previous
            // move are dropped.
            template.setObjectPropertyValue("elements_to_delete_after_move", new ArrayList());
        }

        /// <summary>
        /// Creates the list the first time it is needed, so InitDeleteList is not required before
        /// the first add.
        /// </summary>
        public static void AddToDeleteList(Entity toDelete, Entity template)
        {
            IList delList = template.getObjectPropertyValue("elements_to_delete_after_move") as IList;
            if (delList == null)
            {
                delList = new ArrayList();
                template.setObjectPropertyValue("elements_to_delete_after_move", delList);
            }
            delList.Add(toDelete);
        }

        /// <summary>
        /// False when the template has no list yet.
        /// </summary>
        public static bool IsContainedInToDeleteList(Entity subj, Entity template)
        {
            IList delList = template.getObjectPropertyValue("elements_to_delete_after_move") as IList;
            return delList == null ? false : delList.Contains(subj);
        }

        /// <summary>
        /// Any non-null standard_paste value marks a standard paste; a null template does not.
        /// </summary>
        public static bool IsStandardPaste(Entity template)
        {
            if (template != null && template.getObjectPropertyValue("standard_paste") != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the copied-invocation list the first time it is needed, then appends; duplicates
        /// are kept.
        /// </summary>
        public static void AddToCopiedInvocationsList(Entity invocation, Entity template)
        {
            IList copiedList = template.getObjectPropertyValue("copied_invocation") as IList;
            if (copiedList == null)
            {
                copiedList = new ArrayList();
                template.setObjectPropertyValue("copied_invocation", copiedList);
            }
            copiedList.Add(invocation);
        }

        /// <summary>
        /// Starts a fresh table that maps old references to their copies, replacing any earlier
        /// table.
        /// </summary>
        public static void InitCopiedReferencesTable(Entity template)
        {
            template.setObjectPropertyValue("copied_references_table", new Hashtable());
        }


        /// <summary>
        /// Creates the table the first time it is needed; mapping the same old reference again
        /// replaces the earlier copy.
        /// </summary>
        public static void AddToCopiedReferencesTable(Reference oldReference, Reference newReference, Entity template)
        {
            Hashtable table = template.getObjectPropertyValue("copied_references_table") as Hashtable;
            if (table == null)
            {
                table = new Hashtable();
                template.setObjectPropertyValue("copied_references_table", table);
            }
            table[oldReference] = newReference;
        }


        /// <summary>
        /// Null when no table exists or when the old reference was never mapped.
        /// </summary>
        public static Reference GetFromCopiedReferencesTable(Reference oldReference, Entity template)
        {
            Hashtable table = template.getObjectPropertyValue("copied_references_table") as Hashtable;
            if (table != null)
            {
                return table[oldReference] as Reference;
            }
            return null;
        }
    }
}
