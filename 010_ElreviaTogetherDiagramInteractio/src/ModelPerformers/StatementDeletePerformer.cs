/*
 * Deletes a statement block and closes the gap it leaves in its siblings' statement numbering.
 * Unless the delete is a remodelling delete, each child that is neither an Activation nor already
 * deleted is marked as an inherited delete and removed first. Then each other block under the same
 * parent with the same order number and a higher @StmtOrderNumber is decremented, and the base
 * delete runs last.
 */
using System;
using System.Collections;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class StatementDeletePerformer : DMDeletePerformer
    {
        protected override bool Delete(Entity statement)
        {
            // A null or already deleted statement returns true with no work, so a second delete of
            // the same block succeeds quietly.
            if (statement == null || statement.isDeleted())
            {
                return true;
            }
            if (!InteractionModelUtil.CheckDeleteCategory(statement, DeleteCategory.REMODELLING_DELETE))
            {
                EntityEnumeration siblingList = statement.childEntities();
                while (siblingList.hasMoreElements())
                {
                    Entity currentAction = siblingList.next();

                    // Activations are skipped by this loop and are not deleted here.
                    if ("Activation".Equals(currentAction.getUniqueName().getMetaclass()))
                    {
                        continue;
                    }

                    if (currentAction.isDeleted())
                    {
                        continue;
                    }

                    // The child is tagged INHERITED_DELETE before delete(), so any delete handling
                    // that checks DeleteCategory sees it was removed as part of this statement.
                    currentAction.setObjectPropertyValue("DeleteCategory", DeleteCategory.INHERITED_DELETE);
                    currentAction.delete();
                }
            }

            Entity parent = statement.getParent();
            // The statement's numbers are read before the base delete removes it.
            int orderNumber = InteractionModelUtil.GetOrderNumber(statement);
            int stmtOrderNumber = Convert.ToInt32(statement.getPropertyValue("@StmtOrderNumber"));
            
            IList statementBlocks = InteractionModelUtil.GetActivationStatementBlocks(parent, false);
            foreach (Entity childStatement in statementBlocks)
            {
                if (!childStatement.Equals(statement))
                {
                    int childOrderNumber = Convert.ToInt32(childStatement.getPropertyValue("@OrderNumber"));
                    int childStmtOrderNumber = Convert.ToInt32(childStatement.getPropertyValue("@StmtOrderNumber"));

                    // Example: deleting 3/2 turns siblings 3/3 and 3/4 into 3/2 and 3/3, while 3/1
                    // is untouched. This reverses the shift done in StatementCreatePerformer.
                    if (childOrderNumber == orderNumber && childStmtOrderNumber > stmtOrderNumber)
                    {
                        childStmtOrderNumber--;
                        
                        try
                        {
                            childStatement.setPropertyValue("@StmtOrderNumber", childStmtOrderNumber.ToString());
                        }
                        catch (VetoException) { }
                    }
                }
            }

            return base.Delete(statement);
        }
    }
}
