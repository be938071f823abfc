/*
 * Extends pasting for sequence diagrams so that messages travel with the objects they connect.
 * After the base copy, Copy collects the messages of every copied "Object". It then rebuilds them
 * through CopyMessage. CopyMessage recurses via CopySubmessages into nested messages and
 * conditional statements (CopyStatement). The IClipboardBuffer's old-to-new ID map is the shared
 * state: endpoints resolve to copies through it, and an entity whose ID is already mapped is
 * skipped. Branch anchors are collected in a table during property copying and applied only after
 * all messages exist.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.DiagramInteraction.Util;


namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class InteractionPastePerformer : PastePerformer
    {
        protected override bool CanMove(Element[] elements, Entity container, Entity template)
        {
            // A selection containing any "Object" can never be moved. Without one, the base rule
            // decides.
            for (int i = 0; i < elements.Length; i++)
            {
                string MetaClass = elements[i].getMetaInfo().TheRegistrationClass;
                if ("Object".Equals(MetaClass))
                    return false;
            }
            return base.CanMove(elements, container, template);
        }

        protected override OpenAPI3.Model.Elements.Element[] Copy(OpenAPI3.Model.Elements.Element[] elements, OpenAPI3.Model.Elements.Entity container, OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, OpenAPI3.Model.Elements.Entity template)
        {
            // The base copy runs first so the buffer already maps copied Objects when message
            // endpoints are resolved. If it produced nothing, message copying is skipped entirely.
            Element[] newElements = base.Copy(elements, container, buffer, template);
            if (newElements == null || newElements.Length == 0)
                return newElements;

            // Null when the paste target is not a reference collection. It is used to find the
            // interaction container that supplies new chain numbers.
            ReferenceCollection refColl = container as ReferenceCollection;

            //Copy sub elements, such as Activation, Message, CondBlock
            ArrayList messages = new ArrayList();
            // Keys are newly created messages; values are the anchor entity each should branch
            // from. This is the copy when one exists, otherwise the original.
            Hashtable branchedList = new Hashtable();
            string metaclass;
            Entity interaction;
            // Messages are gathered from the source elements, not from the new copies.
            foreach (Element element in elements)
            {
                metaclass = element.getUniqueName().getMetaclass();
                if ("Object".Equals(metaclass))
                {
                    interaction = ModelSearchHelper.GetEntity(element);
                    messages.AddRange(InteractionModelUtil.CollectMessagesFromParent(interaction));
                }
            }

            // Sorted with SequenceSorter before copying. Chain numbers and activation orders are
            // then handed out in that order.
            messages.Sort(new SequenceSorter());
            foreach (Entity message in messages)
            {
                CopyMessage(message, buffer, refColl, true, branchedList);
            }
            Entity oitMsg;
            // Branching is applied only after every message and its subtree have been copied.
            foreach (Entity oldMsg in branchedList.Keys)
            {
                oitMsg = branchedList[oldMsg] as Entity;
                InteractionModelUtil.BranchMessage(oldMsg, oitMsg);
            }

            branchedList.Clear();
            branchedList = null;

            return newElements;
        }

        /// <summary>
        /// Rebuilds one message and its nested content. It returns null when the message is already
        /// mapped in the buffer or when CreateMessage fails; in the failure case no mapping is
        /// recorded. Each end is replaced by its copy if the buffer has one, otherwise the original
        /// is kept. For example, if Object A was copied to A' but B was not, an outer message A→B
        /// becomes A'→B.
        /// </summary>
        private Entity CopyMessage(Entity oldMessage, IClipboardBuffer buffer, ReferenceCollection refColl, bool outerCall, Hashtable branchedList)
        {
            if (buffer.getCreatedId(oldMessage.getUniqueName().getID()) != -1)
                return null;

            Entity newFromObj = null;
            Entity newToObj = null;

            int newChainNo = 0;
            int newMessageNo = 0;
            int newFromOrderNo = 0;
            int newToOrderNo = 0;
            // Top-level messages resolve both ends to their owning "Object". They get a new chain
            // number and activation orders on both sides, and their message number stays 0.
            if (outerCall)
            {
                Entity fromObj = InteractionModelUtil.FindParentByMetaclass(oldMessage.Source as Entity, "Object", false);
                Entity toObj = InteractionModelUtil.FindParentByMetaclass(oldMessage.Destination as Entity, "Object", false);

                int newIDOfFromObj = buffer.getCreatedId(fromObj.getUniqueName().getID());
                int newIDOfToObj = buffer.getCreatedId(toObj.getUniqueName().getID());

                if (newIDOfFromObj >= 0)
                    newFromObj = ModelAccess.getInstance().findElement(newIDOfFromObj) as Entity;
                else
                    newFromObj = fromObj;

                if (newIDOfToObj >= 0)
                    newToObj = ModelAccess.getInstance().findElement(newIDOfToObj) as Entity;
                else
                    newToObj = toObj;

                newChainNo = InteractionModelUtil.GetAvailableChainNumber(InteractionModelUtil.GetInteractionContainer(refColl));
                newFromOrderNo = InteractionModelUtil.GetAvailableActivationOrder(newFromObj);
                newToOrderNo = InteractionModelUtil.GetAvailableActivationOrder(newToObj);
            }
            else
            {
                // Nested messages start from the source entity itself. If that entity has an
                // Anchor_Activation, the entity with that ID is used instead. These messages get a
                // message order from the source and keep chain number and source order at 0.
                Entity fromObj = oldMessage.Source as Entity;
                object old_anchor_act = fromObj.getObjectPropertyValue("Anchor_Activation");
                if (old_anchor_act != null)
                {
                    fromObj = ModelAccess.getInstance().findElement((int)old_anchor_act) as Entity;
                }
                Entity toObj = InteractionModelUtil.FindParentByMetaclass(oldMessage.Destination as Entity, "Object", false);

                int newIDOfFromObj = buffer.getCreatedId(fromObj.getUniqueName().getID());
                int newIDOfToObj = buffer.getCreatedId(toObj.getUniqueName().getID());

                if (newIDOfFromObj >= 0)
                    newFromObj = ModelAccess.getInstance().findElement(newIDOfFromObj) as Entity;
                else
                    newFromObj = fromObj;

                if (newIDOfToObj >= 0)
                    newToObj = ModelAccess.getInstance().findElement(newIDOfToObj) as Entity;
                else
                    newToObj = toObj;

                newMessageNo = InteractionModelUtil.GetAvailableMessageOrder(newFromObj);
                newToOrderNo = InteractionModelUtil.GetAvailableActivationOrder(newToObj);
            }

            Entity newMessage = InteractionModelUtil.CreateMessage(newFromObj, newToObj, newChainNo, newMessageNo, newFromOrderNo, newToOrderNo);
            if (newMessage == null)
                return null;

            CopyMessageProperties(oldMessage, newMessage, buffer, branchedList);

            // The new message's destination entity is mapped to the old destination before its
            // children are copied. That way a nested message whose source is this entity resolves
            // to the copy.
            Entity oldSubEntity = oldMessage.Destination as Entity;
            Entity newSubEntity = newMessage.Destination as Entity;

            buffer.setCreatedId(oldSubEntity.getUniqueName().getID(), newSubEntity.getUniqueName().getID());

            // The old message's destination is the parent whose nested messages and conditional
            // blocks are copied next.
            CopySubmessages(oldMessage.Destination as Entity, buffer, refColl, branchedList);
            CopyMessageDependencyLinks(oldMessage, newMessage);
            // The message's own mapping is recorded last, after its whole subtree has been copied.
            buffer.setCreatedId(oldMessage.getUniqueName().getID(), newMessage.getUniqueName().getID());

            return newMessage;
        }

        /// <summary>
        /// Copies each property of the old message onto the new one. A vetoed property is skipped
        /// without stopping the rest.
        /// </summary>
        private void CopyMessageProperties(Entity oldMessage, Entity newMessage, IClipboardBuffer buffer, Hashtable branchedList)
        {
            PropertyEnumeration pEnu = oldMessage.properties();
            while (pEnu.hasMoreElements())
            {
                Property property = pEnu.next();
                string propName = property.getName();
                try
                {
                    if ("@Creation".Equals(propName))
                    {
                        // Applied only if the new message accepts the flag. When both destinations
                        // resolve to the same "Object", the flag is cleared on the old message
                        // before being set on the new one, so it moves to the copy.
                        if (newMessage.canSetPropertyValue("@Creation", Boolean.TrueString))
                        {
                            Entity fromObj = ModelSearchHelper.FindParentByMetaclass(oldMessage.Destination as Entity, "Object");
                            Entity toObj = ModelSearchHelper.FindParentByMetaclass(newMessage.Destination as Entity, "Object");
                            if (fromObj == toObj)
                            {
                                oldMessage.setPropertyValue("@Creation", (string)null);
                            }
                            newMessage.setPropertyValue("@Creation", Boolean.TrueString);
                        }
                    }
                    else if ("@Destruction".Equals(propName))
                    {
                        if (newMessage.canSetPropertyValue("@Destruction", Boolean.TrueString))
                        {
                            Entity fromObj = ModelSearchHelper.FindParentByMetaclass(oldMessage.Destination as Entity, "Object");
                            Entity toObj = ModelSearchHelper.FindParentByMetaclass(newMessage.Destination as Entity, "Object");
                            if (fromObj == toObj)
                            {
                                oldMessage.setPropertyValue("@Destruction", (string)null);
                            }
                            newMessage.setPropertyValue("@Destruction", Boolean.TrueString);
                        }
                    }
                    else if ("@branchingAnchorUid".Equals(propName))  //Condition Block
                    {
                        string oldUin = property.getValue();
                        Entity oit = ModelAccess.getInstance().findElement(oldUin) as Entity;
                        int oitId = oit.getUniqueName().getID();
                        int newAncId = buffer.getCreatedId(oitId);
                        //如果為自身複製，之前分支的訊息有可能被複製一份出來
                        //預先取回
                        if (newAncId >= 0)
                        {
                            oit = ModelAccess.getInstance().findElement(newAncId) as Entity;
                        }
                        branchedList[newMessage] = oit;
                    }
                    else if (!"$name".Equals(propName) && !"@ChainNumber".Equals(propName)
                        && !"@OrderNumber".Equals(propName))
                    {
                        newMessage.setPropertyValue(propName, property.getValue());
                    }
                }
                catch (VetoException vetoException)
                { }
            }
        }

        private void CopyMessageDependencyLinks(Entity oldMessage, Entity newMessage)
        {
            InteractionModelUtil.CopyMessageDependencyLinks(oldMessage, newMessage);
        }

        /// <summary>
        /// Recreates a conditional statement inside the copy of its parent statement block, or
        /// inside the original block if the block was not copied. Like CopyMessage, it returns null
        /// when the statement is already mapped or creation fails.
        /// </summary>
        private Entity CopyStatement(Entity oldStatement, IClipboardBuffer buffer, ReferenceCollection refColl, Hashtable branchedList)
        {
            if (buffer.getCreatedId(oldStatement.getUniqueName().getID()) != -1)
                return null;

            Entity oldStatementBlock = oldStatement.getParent() as Entity;
            Entity newStatementBlock = null;

            int newIDOfOldStatementBlock = buffer.getCreatedId(oldStatementBlock.getUniqueName().getID());
            if (newIDOfOldStatementBlock >= 0)
                newStatementBlock = ModelAccess.getInstance().findElement(newIDOfOldStatementBlock) as Entity;
            else
                newStatementBlock = oldStatementBlock;

            // The message number is one below the next free order. For example, if
            // GetAvailableMessageOrder returns 4, the statement uses message number 3, and its
            // statement order is computed for that number.
            int newMessageNo = InteractionModelUtil.GetAvailableMessageOrder(newStatementBlock) - 1;
            int newStmtOrderNo = InteractionModelUtil.GetAvailableStatementOrder(newStatementBlock, newMessageNo);

            Entity newStatement = InteractionModelUtil.CreateStatementBlock(newStatementBlock, newMessageNo, newStmtOrderNo);
            if (newStatement == null)
                return null;

            // The mapping is recorded before the children are copied, so the skip check treats
            // this statement as done during the recursion.
            buffer.setCreatedId(oldStatement.getUniqueName().getID(), newStatement.getUniqueName().getID());

            CopyStatementProperties(oldStatement, newStatement);
            CopySubmessages(oldStatement, buffer, refColl, branchedList);
            buffer.setCreatedId(oldStatement.getUniqueName().getID(), newStatement.getUniqueName().getID());
            return newStatement;
        }

        private void CopyStatementProperties(Entity oldStatement, Entity newStatement)
        {
            PropertyEnumeration pEnu = oldStatement.properties();
            while (pEnu.hasMoreElements())
            {
                Property property = pEnu.next();
                string propName = property.getName();
                if (!"$name".Equals(propName) && !"@StmtOrderNumber".Equals(propName)
                    && !"@OrderNumber".Equals(propName))
                {
                    try
                    {
                        newStatement.setPropertyValue(propName, property.getValue());
                    }
                    catch (VetoException vetoException)
                    { }
                }
            }
        }

        /// <summary>
        /// Gathers the parent's direct "Message Link" and "Conditional Block" children. If the
        /// parent carries a Branched_Activations list, the message links under each listed
        /// activation are added too. Everything is copied in OrderSorter order: messages as nested
        /// calls, blocks as statements.
        /// </summary>
        private void CopySubmessages(Entity parent, IClipboardBuffer buffer, ReferenceCollection refColl, Hashtable branchedList)
        {
            ArrayList messages = new ArrayList();
            EntityEnumeration eEnu = parent.childEntities();
            Entity entity;
            string metaClass;
            while (eEnu.hasMoreElements())
            {
                entity = eEnu.next();
                metaClass = entity.getUniqueName().getMetaclass();
                if ("Message Link".Equals(metaClass) || "Conditional Block".Equals(metaClass))
                {
                    //只有訊息跟條件式需要複製
                    messages.Add(entity);
                }
            }
            /*
             * 若是條件式的工作片段
             */
            IList l = parent.getObjectPropertyValue("Branched_Activations") as IList;
            // A missing value, or one that is not an IList, skips the branched activations.
            if (l != null)
            {
                foreach (Entity act in l)
                {
                    eEnu = act.childEntities();
                    while (eEnu.hasMoreElements())
                    {
                        entity = eEnu.next();
                        metaClass = entity.getUniqueName().getMetaclass();
                        if ("Message Link".Equals(metaClass))
                        {
                            //只有訊息需要複製
                            messages.Add(entity);
                        }
                    }
                }
            }

            messages.Sort(new OrderSorter());

            foreach (Entity child in messages)
            {
                metaClass = child.getUniqueName().getMetaclass();
                if ("Message Link".Equals(metaClass))
                {
                    CopyMessage(child, buffer, refColl, false, branchedList);
                }
                else
                {
                    CopyStatement(child, buffer, refColl, branchedList);
                }
            }
        }

        /// <summary>
        /// Reports success without doing any work on the buffer.
        /// </summary>
        protected override bool ProcessOutgoingLinks(IClipboardBuffer buffer)
        {
            return true;
        }
    }
}
