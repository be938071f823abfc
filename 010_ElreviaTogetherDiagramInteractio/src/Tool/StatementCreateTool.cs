/*
 * Before a statement node is created, fills the creation template with a message order and a
 * statement order. Both are derived from the vertical start of the new shape within its future
 * parent. They are stored as strings in the template's ElementProperties table, which is created
 * if absent.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class StatementCreateTool : Elrevia.Together.Diagram.Basics.Diagram.Tools.BaseCreateNodeTool
    {
        public StatementCreateTool() : base()
        {
        }

        protected override void PrepareContextForCreate(IActionContext context)
        {
            base.PrepareContextForCreate(context);

            Point start = calculateBounds().Location;
            int messageOrder =
                InteractionToolUtil.defineMessageOrderEnt(
                    base.FutureParent.ElementEntity, base.Diagram, start.Y) - 1;
            int stmtOrder = InteractionToolUtil.defineStatementOrderEnt(
                base.FutureParent.ElementEntity, start.Y, messageOrder, base.Diagram);

            Hashtable hash = context.Template.getObjectPropertyValue("ElementProperties") as Hashtable;
            if (hash == null)
            {
                hash = new Hashtable();
                // The new table is stored on the template at once, so the entries written below
                // land in the template's own table.
                context.Template.setObjectPropertyValue("ElementProperties", hash);
            }

            hash["@OrderNumber"] = messageOrder.ToString();
            hash["@StmtOrderNumber"] = stmtOrder.ToString();

        }
    }
}
