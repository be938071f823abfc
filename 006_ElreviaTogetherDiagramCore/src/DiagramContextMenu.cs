/*
 * Rebuilds a diagram's context menu each time it pops up by passing an action context to
 * ActionsUtil.BuildMenu. A context assigned through ActionContext is used as it is. Otherwise a
 * popup-menu context is created and given the diagram reference and the point of the last click on
 * the view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface.Drawing;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Diagram.Core {
    internal class DiagramContextMenu {
        private IActionContext myActionContext;
        private ContextMenu myMenu;
        DiagramView myDiagramView;

        public DiagramContextMenu(DiagramView view) {
            myMenu = new ContextMenu();
            myMenu.Popup += new EventHandler(OnPopupEventHandler);
            myDiagramView = view;
        }

        public ContextMenu Menu {
            get { return myMenu; }
        }

        internal IActionContext ActionContext {
            get { return myActionContext; }
            set { myActionContext = value; }
        }

        private void OnPopupEventHandler(System.Object sender, System.EventArgs e) {
            try {
                // Items from the previous popup are removed first, so each popup builds the menu
                // from scratch instead of adding to the old items.
                myMenu.MenuItems.Clear();

                IActionContext context = null;
                if (myActionContext != null) {
                    context = myActionContext;
                } else {
                    context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.None | ActionUseArea.PopupMenu, true);
                    
                    // $bounds becomes a zero-size rectangle at the last click, e.g. a click at
                    // (40, 25) gives a rectangle at (40, 25) with width 0 and height 0.
                    Point point = ((DrawingView)myDiagramView).LastClick;
                    Hashtable moreParameters = new Hashtable();
                    moreParameters["$diagram"] = myDiagramView.Diagram.DiagramReference;
                    moreParameters["$bounds"] = new Rectangle(point, Size.Empty);
                    
                    ActionsAccess.ContextCreator.AddContextParameters(context, moreParameters);
                }
                ActionsUtil.BuildMenu(myMenu, context);
            } catch (Exception exc) {
                // Any exception while building the menu is traced and not rethrown, so it does not
                // leave the Popup event handler.
                DebugMonitor.TraceException(this, exc);
            }
        }
    }
}
