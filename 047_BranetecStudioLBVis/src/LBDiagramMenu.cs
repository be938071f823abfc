/*
 * Context menu for the LB diagram, built from XML that the model returns for a menu context.
 * BuildMenu asks the model through getTopActions, turns the XML item tree into nested menu items
 * with fillMenu, and wires each leaf item to send its numeric action id to the model's
 * executeAction. When nothing is selected, it then appends local diagram commands (layout, link
 * routing, saving an image) whose captions come from string resources. LBMenuContext carries an
 * action name and an extra integer from the caller to the model's buildMenu.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Export;






namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Values passed to the model's buildMenu: an action name such as "rightclick" or "createlink",
    /// and an integer that the link tool sets to 1 for a drop on a node footer.
    /// </summary>
    class LBMenuContext
    {
        public string action;
        public int decsr;

        /// <summary>
        /// The single-argument form uses 0 for the integer.
        /// </summary>
        public LBMenuContext(string action) :
          this(action, 0)
        { }

        public LBMenuContext (string action, int descr)
        {
            this.action = action;
            this.decsr = descr;
        }
    }

    class LBDiagramMenu : DiagramMenu
    {
        /// <summary>
        /// Local commands that act on the diagram itself rather than through the model; Caption is
        /// the menu text.
        /// </summary>
        private interface DiagramAction
        {
            void PerformAction(LBDiagram diagram);

            string Caption { get; }
        }

        /// <summary>
        /// Binds a model action id to the shared handler, so a WinForms click event, which carries
        /// no id, can still pass the id on.
        /// </summary>
        private class LBAction
        {
            private int actionId;
            private MenuActionHandler handler;

            public LBAction(int actionId, MenuActionHandler handler)
            {
                this.actionId = actionId;
                this.handler = handler;
            }

            public void PerformAction(Object sender, EventArgs args)
            {
                handler(actionId);
            }
            
        }

        private delegate void MenuActionHandler(int actionId);

        /// <summary>
        /// One handler shared by every leaf item; it forwards to ExecuteMenuAction.
        /// </summary>
        private MenuActionHandler handler;
        /// <summary>
        /// Commands that BuildMenu appends, in this order, when nothing is selected.
        /// </summary>
        private ArrayList diagramActions = new ArrayList();

        public LBDiagramMenu(LBDiagramView view) :
          base(view)
        {
            this.handler = new MenuActionHandler(ExecuteMenuAction);

            diagramActions.Add(new LayoutAction());
            diagramActions.Add(new RouteLinksAction());
            diagramActions.Add(new SaveToImageAction());
        }

        /// <summary>
        /// The model is read from the view's current diagram at click time, not when the menu was
        /// built.
        /// </summary>
        private void ExecuteMenuAction(int actionId)
        {
            ((LBDiagram) DrawingView.Diagram).Model.executeAction(actionId);
        }

        /**
         * Get the top actions from the model for this menu.
         * Return null if there are no actions, or in case of any error.
         */
        public static XmlNodeList getTopActions(ILBModel model, LBMenuContext context)
        {
            // A null or empty string, a parse failure and any other exception all give null. Only
            // the root element's children are returned, so the root's own name and attributes play
            // no part.
            try
            {
                String menuContent = model.buildMenu(context.action, context.decsr);
                if (menuContent == null || menuContent.Length == 0)   return null;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(menuContent);
                return doc.DocumentElement.ChildNodes;
            }
            catch
            {
                return null;
            }
        }

        protected override void BuildMenu()
        {
            LBDiagram diagram = (LBDiagram) DrawingView.Diagram;
            // With no diagram, no items are added.
            if (diagram == null)
            {
                return;
            }
            // Without a context set by the caller, the menu uses a right-click context with
            // integer 0.
            LBMenuContext c = Context != null ? (LBMenuContext)Context : new LBMenuContext("rightclick", 0);
            XmlNodeList items = getTopActions(diagram.Model, c);
            if (items != null)
            {
                fillMenu(items, CtxMenu);
            }

            // put the always available options, only available when there is not
            // any object selected
            if (diagram.DiagramSelection.SelectedCount == 0)
            {
                // A separator goes in only when model items are already in the menu, so a menu of
                // local commands alone has no leading separator.
                if (CtxMenu.MenuItems.Count > 0)
                {
                    CtxMenu.MenuItems.Add(new MenuItem("-"));
                }
                foreach (DiagramAction action in diagramActions)
                {
                    // The adapter captures the diagram found now, so the command acts on that
                    // diagram when clicked.
                    DiagramActionAdapter adapter = new DiagramActionAdapter(action, diagram);
                    EventHandler e = new EventHandler(adapter.PerformAction);
                    CtxMenu.MenuItems.Add(new MenuItem(action.Caption, e));
                }
            }
        }

        /// <summary>
        /// Recursively turns XML items into menu items under menu. An item without a caption
        /// attribute is skipped along with its children. An item without an actionId becomes a
        /// submenu that holds its children; an item with one becomes a clickable leaf, and any
        /// children it has are ignored.
        /// </summary>
        private void fillMenu(XmlNodeList itemList, Menu menu)
        {
            MenuItem newItem;
            foreach (XmlNode item in itemList)
            {
                newItem = null;
                string caption = getAttributeValue(item.Attributes["caption"]);
                if (caption != null)
                {
                    string actionId = getAttributeValue(item.Attributes["actionId"]);
                    if (actionId == null)
                    {
                        newItem = new MenuItem(caption);
                        XmlNodeList childs = item.ChildNodes;
                        if (childs != null && childs.Count > 0)
                        {
                            fillMenu(childs, newItem);
                        }
                    }
                    else
                    {
                        // int.Parse throws on an actionId that is not a number, which ends this
                        // fill. For example, actionId "12" gives a leaf whose click calls
                        // executeAction(12).
                        int iActionId = int.Parse(actionId);
                        LBAction action = new LBAction(iActionId, handler);
                        EventHandler e = new EventHandler(action.PerformAction);
                        newItem = new MenuItem(caption, e);
                    }
                    if (newItem != null)
                    {
                        // Any disabled attribute disables the item, whatever its value, even an
                        // empty one.
                        newItem.Enabled =
                            getAttributeValue(item.Attributes["disabled"])==null;
                        String shortcut =
                            getAttributeValue(item.Attributes["shortcut"]);
                        // The shortcut must be the exact name of a Shortcut enum member, such as
                        // CtrlS; any other text leaves the item without a shortcut.
                        if (shortcut != null && shortcut.Length > 0 &&
                            Enum.IsDefined(typeof(Shortcut), shortcut))
                        {
                            try
                            {
                                newItem.Shortcut = (Shortcut)Enum.Parse(typeof(Shortcut), shortcut);
                            }
                            catch (Exception)
                            {}
                        }
                        menu.MenuItems.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a missing attribute, which callers treat as absent; an empty value
        /// comes back as an empty string.
        /// </summary>
        public static string getAttributeValue(XmlAttribute attr)
        {
            if (attr == null)   return null;
            return attr.Value;
        }

        private class DiagramActionAdapter
        {
            private DiagramAction action;
            private LBDiagram diagram;

            public DiagramActionAdapter(DiagramAction action, LBDiagram diagram)
            {
                this.action = action;
                this.diagram = diagram;
            }

            public void PerformAction(Object sender, EventArgs args)
            {
                action.PerformAction(diagram);
            }
        }

        /// <summary>
        /// The caption is looked up once, at construction, in the Strings resources by the given
        /// key; a missing key gives a null caption.
        /// </summary>
        private abstract class SimpleDiagramAction : DiagramAction
        {
            private string myCaption;

            public SimpleDiagramAction(string actionId)
            {
                myCaption = Strings.ResourceManager.GetString(actionId);
            }
 
            public abstract void PerformAction(LBDiagram diagram);
            public string Caption
            {
                get
                {
                    return myCaption;
                }
            }
        }

        private class LayoutAction : SimpleDiagramAction
        {
            public LayoutAction() :
              base("action_layout")
            { }

            public override void PerformAction(LBDiagram diagram)
            {
                diagram.Layout.layout(false);
            }
        }

        private class RouteLinksAction : SimpleDiagramAction
        {
            public RouteLinksAction() :
              base("action_routeLinks")
            { }

            public override void PerformAction(LBDiagram diagram)
            {
                diagram.Layout.routeLinks(null);
            }                                        
        }

        private class SaveToImageAction : SimpleDiagramAction
        {
            public SaveToImageAction() :
              base("action_saveToImage")
            { }

            public override void PerformAction(LBDiagram diagram)
            {
                SaveToImageDialog dialog = new SaveToImageDialog(diagram);
                // The dialog is modal, so the command returns only after it closes.
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Toggles the inheritance layout between VerticalDown and HorizontalLeft on each run, then
        /// lays out again. myHoriz starts true, so the first caption is the vertical one; the first
        /// run flips the flag to false and applies VerticalDown, after which the caption offers
        /// horizontal.
        /// </summary>
        private class LayoutVertHorizAction : DiagramAction
        {
            string myHorizCaption;
            string myVerticCaption;

            bool myHoriz = true;

            public LayoutVertHorizAction()
            {
                myHorizCaption = Strings.ResourceManager.GetString(
                                                      "action_layout_horiz_left");
                myVerticCaption = Strings.ResourceManager.GetString(
                                                      "action_layout_vert_down");                
            }

            public void PerformAction(LBDiagram diagram)
            {
                myHoriz = !myHoriz;
                diagram.Layout.setProperty("option.inheritance.together",
                                            myHoriz ? "HorizontalLeft" : 
                                                      "VerticalDown");
                diagram.Layout.layout(false);
            }
            
            public string Caption
            {
                get
                {
                    return myHoriz ? myVerticCaption : myHorizCaption;
                }
            }
        }

        /// <summary>
        /// Toggles the link mode the same way. myOrth starts true, so the first caption offers
        /// straight lines and the first run applies the linear mode; the next run restores
        /// orthogonal.
        /// </summary>
        private class LayoutOrthStraightAction : DiagramAction
        {
            string myOrthCaption;
            string myStraightCaption;

            bool myOrth = true;

            public LayoutOrthStraightAction()
            {
                myOrthCaption = Strings.ResourceManager.GetString(
                                                          "action_layout_orthogonal");
                myStraightCaption = Strings.ResourceManager.GetString(
                                                          "action_layout_straight");
            }

            public void PerformAction(LBDiagram diagram)
            {
                myOrth = !myOrth;
                diagram.Layout.setProperty("option.linkmode.together",
                                            myOrth ? "option.linkmode.together.orthogonal" : 
                                                     "option.linkmode.together.linear");                                              
                diagram.Layout.layout(false);
            }

            public string Caption
            {
                get
                {
                    return myOrth ? myStraightCaption : myOrthCaption;
                }
            }
        }
                                
        /// <summary>
        /// Sets a fixed inheritance direction and lays out again, with no toggle state.
        /// </summary>
        private class LayoutVertAction : SimpleDiagramAction
        {
            public LayoutVertAction() :
              base("action_layout_vert_down")
            { }

            public override void PerformAction(LBDiagram diagram)
            {
                diagram.Layout.setProperty("option.inheritance.together",
                                           "VerticalDown");
                diagram.Layout.layout(false);
            }
        }

        private class LayoutHorizAction : SimpleDiagramAction
        {
            public LayoutHorizAction() :
              base("action_layout_horiz_left")
            { }

            public override void PerformAction(LBDiagram diagram)
            {
                diagram.Layout.setProperty("option.inheritance.together",
                                           "HorizontalLeft");
                diagram.Layout.layout(false);
            }
        }

        /// <summary>
        /// Toggles smoothed lines. myStraight starts true, so the first run sets the SmoothedLines
        /// option to a fresh object and the next one sets it back to null. The caption names the
        /// style the next run switches to. The drawing is repainted rather than laid out again.
        /// </summary>
        private class LineStyleAction : DiagramAction
        {
            string myStraightCaption;
            string mySmoothedCaption;

            bool myStraight = true;

            public LineStyleAction()
            {
                myStraightCaption = Strings.ResourceManager.GetString(
                                                          "action_straight_lines");
                mySmoothedCaption = Strings.ResourceManager.GetString(
                                                          "action_smoothed_lines");
            }

            public void PerformAction(LBDiagram diagram)
            {
                myStraight = !myStraight;
                if (myStraight)
                {
                    diagram.setOption("SmoothedLines", null);
                }
                else
                {
                    diagram.setOption("SmoothedLines", new object());
                }
                // LBDiagram must have been given its LBDrawing beforehand, or this line throws.
                diagram.LBDrawing.repaint();
            }

            public string Caption
            {
                get
                {
                    return myStraight ? mySmoothedCaption : myStraightCaption;
                }
            }
        }
    }                
}
