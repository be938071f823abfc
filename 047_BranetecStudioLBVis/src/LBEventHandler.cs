/*
 * Input handler for the LB diagram that picks the tools for mouse gestures and routes keystrokes
 * to the model. createSpecificTool and createMouseDragNodeTool swap in LB link tools and give
 * subnodes no move tool or plain link tool; dragging a lone subnode starts a link from it instead,
 * when the model allows. Keyboard shortcuts are matched against the model's right-click menu XML.
 * Letter, number and function keys go to the model's keyPressed together with the modifier state
 * and the id of the element under the cursor.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using Elrevia.Together.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.Diagram.Tools;
using Elrevia.Together.Diagram.Shapes;
using System.Drawing;

namespace Branetec.Studio.LBVis
{
    class LBEventHandler : BaseEventHandler
    {
        protected override ITool createSpecificTool(string toolType, string elemKind)
        {
            switch (toolType)
            {
                case "Move_Node":
                    if (elemKind != "Subnode") //  Subnode can not be moved
                    {
                        return new NodeDragTool();
                    }
                    else
                    {
                        return null;
                    }

                // Both ends of a link are rerouted with the same LB tool.
                case "Route_Link_Source":
                case "Route_Link_Dest":
                    return new RerouteLBLinkTool();

                // Subnodes get no link tool by this path; links from subnodes start in
                // createMouseDragNodeTool.
                case "Create_Link":
                    if (elemKind != "Subnode")
                      return new CreateLBLinkTool();
                    else
                    {
                      return null;
                    }
            }
            // Any other tool type falls back to the base handler.
            return base.createSpecificTool(toolType, elemKind);
        }

        protected override ITool createMouseDragNodeTool(int selectedCount, IDElement firstSelectedElement)
        {
            // kind is set only for a single selected node; any other selection leaves it null and
            // falls through to the base tool.
            String kind = (selectedCount == 1 && (firstSelectedElement is IDNode)) ? firstSelectedElement.Kind : null;
            if (kind == "Subnode")
            {
                // The model is asked with code 3 about the subnode's model id; only an answer of 1
                // turns the drag into link creation.
                int answ = ((LBDiagram)Diagram).Model.canApplyAction(3, -1, ((ILBElement)firstSelectedElement).ModelId, 0);
                if (answ == 1)
                {
                    CreateLBLinkTool linkCreator = new CreateLBLinkFromSubNodeTool();
                    // The tool gets its view, direction and source here rather than through a
                    // handle, and the subnode is the link's source.
                    linkCreator.DrawingView = this.DrawingView;
                    linkCreator.OutgoingLink = true;
                    linkCreator.SourceNode = firstSelectedElement;
                    return linkCreator;                                        
                }
            }
            return base.createMouseDragNodeTool(selectedCount, firstSelectedElement);
        }

        /// <summary>
        /// Looks up the pressed key combination among the shortcut attributes of the model's
        /// right-click menu and runs the action of the first match. Returns false when the menu is
        /// unavailable or empty, or when nothing matches.
        /// </summary>
        protected override bool executeActionForShortcut(Keys keyData)
        {
            XmlNodeList topActions = LBDiagramMenu.getTopActions(((LBDiagram)Diagram).Model, 
                                                             new LBMenuContext("rightclick"));
            if (topActions != null)
            {
                if (topActions.Count>0)
                {
                    // The int value of Keys is compared with the Shortcut enum value; for example,
                    // Keys.Control plus Keys.S equals Shortcut.CtrlS.
                    int actionId = getActionId(topActions, (int)keyData);
                    // Only positive ids run, so an id of 0 or the -1 a failed lookup returns is
                    // ignored.
                    if (actionId > 0)
                    {
                        ((LBDiagram)Diagram).Model.executeAction(actionId);
                        return true;
                    }
                }
            }
            return false;
        }

        protected override ApplicableShape[] MoveOverHandlesCheckers()
        {
            return null;
        }

        /// <summary>
        /// Depth-first search: an item's own shortcut is tested before its children, and the first
        /// positive id found wins.
        /// </summary>
        private int getActionId(XmlNodeList itemList, int shortcutId)
        {
            foreach (XmlNode item in itemList)
            {
                string shortcut = LBDiagramMenu.getAttributeValue(item.Attributes["shortcut"]);
                try
                {
                    if (shortcut!=null && shortcut.Length > 0 &&
                        Enum.IsDefined(typeof(Shortcut), shortcut))
                    {
                        Shortcut cut = (Shortcut)Enum.Parse(typeof(Shortcut), shortcut);
                        if ((int)cut == shortcutId)
                        {
                            string actionId = LBDiagramMenu.getAttributeValue(item.Attributes["actionId"]);
                            return int.Parse(actionId);
                        }
                    }
                }
                catch (Exception)
                {
                    // A missing or non-numeric actionId on a matching item ends the whole search
                    // with -1, not just the check of this item.
                    return -1;
                }
                XmlNodeList childs = item.ChildNodes;
                if (childs != null && childs.Count > 0)
                {
                    int r = getActionId(childs, shortcutId);
                    // A child result of -1 lets the search go on to the next sibling.
                    if (r > 0) return r;
                }                                                                
            }
            return -1;
        }
        
        /// <summary>
        /// elementId is the element's diagram Id, not its ModelId, and is -1 when no selectable LB
        /// element is under the cursor. The model's return value decides whether the key counts as
        /// handled.
        /// </summary>
        protected bool ModelKeyPress(Keys keys)
        {
            ILBElement element = ElementUnderCursor();
            int elementId = -1;
            if (element != null)
            {
                elementId = ((IDElement)element).Id;
            }
            // Modifiers are read from the current keyboard state rather than from the key event.
            bool shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            bool ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            return ((LBDiagram)Diagram).Model.keyPressed((int)keys, shift, ctrl, elementId);
        }

        protected override void OnKeyLetters(KeyEventArgs evt)
        {
            evt.Handled = ModelKeyPress(evt.KeyCode);
        }

        protected override void OnKeyF(KeyEventArgs evt)
        {
            evt.Handled = ModelKeyPress(evt.KeyCode);
        }

        protected override void OnKeyNumbers(KeyEventArgs evt)
        {
            evt.Handled = ModelKeyPress(evt.KeyCode);
        }

        /// <summary>
        /// Converts the screen cursor position to drawing coordinates: subtract the view control's
        /// screen origin, then add the drawing offset. For example, a cursor at 500,300, a control
        /// origin at 100,50 and an offset of 0,200 give 400,450. Returns null when no element is
        /// hit or the hit is not an ILBElement.
        /// </summary>
        ILBElement ElementUnderCursor()
        {
            Point mouseLocation = Cursor.Position;
            Point topLeft = DrawingView.Control.PointToScreen(Point.Empty);
            Point topology = DrawingView.DrawingOffset;
            IDDrawing drawing = Diagram;
            int x = mouseLocation.X - topLeft.X + topology.X;
            int y = mouseLocation.Y - topLeft.Y + topology.Y;
            ILBElement element =
              drawing.findElement(x, y, new ApplicableShape[] { SelectableElement.Checker }) as ILBElement;
            return element;
        }
    }
}
