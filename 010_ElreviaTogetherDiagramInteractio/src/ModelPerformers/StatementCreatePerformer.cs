/*
 * Creates a statement block node and shifts its siblings' statement numbers to make room for it.
 * CanCreate refuses a new block inside an activation that has no predecessor but already has
 * outgoing chain messages, unless the operation is a standard paste. After the base commit,
 * BeforeCommit reads the target @OrderNumber and @StmtOrderNumber. It takes them from the
 * template's ElementProperties, or from the new entity when there is no template. It then
 * increments @StmtOrderNumber on each other block under the same parent that shares the order
 * number and sits at or after that position.
 */
using System;
using System.Collections;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class StatementCreatePerformer : DMCreateNodePerformer
    {
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            if (!base.CanCreate(parent, childMetaclass, template))
            {
                return false;
            }

            if (InteractionModelUtil.IsStandardPaste(template))
            {
                return true;
            }

            if ("Activation".Equals(parent.getUniqueName().getMetaclass()) &&
                !InteractionModelUtil.HasPredecessor(parent) &&
                InteractionModelUtil.HasOutgoingChainMessages(parent))
            {
                return false;
            }

            return true;
        }

        protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            base.BeforeCommit(newEntity, template);

            if (InteractionModelUtil.IsStandardPaste(template))
            {
                return;
            }

            Entity newEntityParent = newEntity.getParent();

            // Both branches below overwrite these starting values. Convert.ToInt32 turns a missing
            // string or object into 0.
            int orderNumber = 0;
            int stmtOrderNumber = 1;

            if (template != null)
            {
                Hashtable properties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
                // When a template has no ElementProperties, the method returns without renumbering
                // any siblings.
                if (properties == null) return;

                orderNumber = Convert.ToInt32(properties["@OrderNumber"]);
                stmtOrderNumber = Convert.ToInt32(properties["@StmtOrderNumber"]);
            }
            else
            {
                string orderStr = newEntity.getPropertyValue("@OrderNumber");
                orderNumber = Convert.ToInt32(orderStr);

                string stmtOrderStr = newEntity.getPropertyValue("@StmtOrderNumber");
                stmtOrderNumber = Convert.ToInt32(stmtOrderStr);
            }

            IList statementBlocks = InteractionModelUtil.GetActivationStatementBlocks(newEntityParent, false);
            foreach (Entity childStatement in statementBlocks)
            {
                if (!childStatement.Equals(newEntity))
                {
                    int childOrderNumber = Convert.ToInt32(childStatement.getPropertyValue("@OrderNumber"));
                    int childStmtOrderNumber = Convert.ToInt32(childStatement.getPropertyValue("@StmtOrderNumber"));

                    // Example: inserting at order 3, statement 2 moves siblings at 3/2 and 3/3 to
                    // 3/3 and 3/4. A block at 3/1, or any block at order 4, stays put. A vetoed
                    // write leaves that sibling's number unchanged.
                    if (childOrderNumber == orderNumber && childStmtOrderNumber >= stmtOrderNumber)
                    {
                        childStmtOrderNumber++;

                        try
                        {
                            childStatement.setPropertyValue("@StmtOrderNumber", childStmtOrderNumber.ToString());
                        }
                        catch (VetoException) { }
                    }                    
                }
            }
        }
    }
}
