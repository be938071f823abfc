using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Studio.Interop;
using Elrevia.Studio.ToolsAPI;

namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Implementation of visualization interface.
    /// This class controls execution of the plug-in
    /// and is connected with a root of dynamic assembly
    /// through the RootController class.
    /// </summary>
    [ComVisible(true)]
    [Guid("001BB5B8-45DF-4308-9AB1-2C24F5F8498E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LBDrawing : ILBDrawing
    {
        /// <summary>
        /// The view is created lazily in GetControl, so calls that use it check for null.
        /// </summary>
        private LBDiagramView myDiagramView = null;
        private LBDiagram myDiagram = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public LBDrawing()
        {
        }

        /// <summary>
        /// IDE calls this to get the drawing for this service.
        /// We will just give it <c>DiagramView</c> that we have.
        /// </summary>
        /// <returns>The drawing (a.k.a. <c>IInteropWindow</c>
        /// wrapper for <c>GetControl</c>)</returns>
        public IInteropWindow GetDrawing()
        {
            return new InteropWindow(GetControl(), true);
        }

        // ILBDrawing implementation

        /// <summary>
        /// Set model and update display
        /// </summary>
        /// <param name="model">Model to display</param>
        public void setLBModel(ILBModel model)
        {
            // Either a new diagram is created or the existing one is reset, so no elements from
            // the previous model remain.
            InitDiagram(model);
            // will display diagram, merged with the diagram layout
            // that was saved in the project	
            myDiagram.update(false);
            // Any layout request raised by default positions during the first load is cleared, so
            // opening a model never triggers an automatic layout.
            if (myDiagram.NeedLayout)
            {
                // no default layout for this plug-in, but there  
                // still may be new items with default locations,
                // so automatically updated layout flag until user 
                // does changes or Layout call; this is the only
                // way to check defaults besides updating the project
                // (no events for diagram layout register/unregister)
                myDiagram.NeedLayout = false;
            }
        }

        /// <summary>
        /// Model was changed by the user, update the display
        /// </summary>
        public void ModelChanged()
        {
            myDiagram.update(true);
        }

        /// <summary>
        /// Select the specified element, if any
        /// </summary>
        /// <param name="id">Model id of the element</param>
        public void SelectElement(int id)
        {
            // The diagram id is passed on without a check; an unmapped model id is left for the
            // selection to handle.
            int diagId = myDiagram.GetIdByModelId(id);
            myDiagram.DiagramSelection.setSelection(diagId);
            ScrollToElement(id, false);
        }

        /// <summary>
        /// Select an additional element, if any
        /// </summary>
        /// <param name="id">Model id of the element</param>
        public void SelectOneMoreElement(int id)
        {
            int diagId = myDiagram.GetIdByModelId(id);
            // Ids of zero or below mean the element has no mapping on the diagram.
            if (diagId > 0)
            {
                myDiagram.DiagramSelection.addSelection(diagId);
            }
        }

        /// <summary>
        /// Return number of selected elements
        /// </summary>
        /// <returns>The number of selected elements</returns>
        public int getSelectedCount()
        {
            return myDiagram.DiagramSelection.SelectedCount;
        }

        /// <summary>
        /// Return model id of the selected element
        /// </summary>
        /// <param name="index">Index of the selected element</param>
        /// <returns>The model id of the selected element</returns>
        public int getSelected(int index)
        {
            ILBElement el = (ILBElement)myDiagram.DiagramSelection[index];
            // An empty slot returns -1, which is the same value used as "no element".
            if (el == null)
                return -1;
            return el.ModelId;
        }

        /// <summary>
        /// Scroll the diagram view to the specified element
        /// </summary>
        /// <param name="id">Model id of the element</param>
        /// <param name="inCenter">If true, center the element</param>
        public void ScrollToElement(int id, bool inCenter)
        {
            if (myDiagramView == null)
                return;
            int diagId = myDiagram.GetIdByModelId(id);
            // Scrolling needs both a mapped id and a live element.
            if (diagId > 0)
            {
                IDElement diagel = myDiagram.getDiagramElement(diagId);
                if (diagel != null)
                    myDiagramView.scrollToShape(diagel, inCenter);
            }
        }

        /// <summary>
        /// Show the specified element, if hidden
        /// </summary>
        /// <param name="id">Model id of the element</param>
        public void ShowElement(int id)
        {
            int diagId = myDiagram.GetIdByModelId(id);
            if (diagId > 0)
            {
                myDiagram.DiagramVisibility.ShowElement(diagId);
            }
        }

        /// <summary>
        /// Hide the specified element, if shown
        /// </summary>
        /// <param name="id">Model id of the element</param>
        public void HideElement(int id)
        {
            int diagId = myDiagram.GetIdByModelId(id);
            if (diagId > 0)
            {
                myDiagram.DiagramVisibility.HideElement(diagId);
            }
        }

        /// <summary>
        /// Return the number of hidden elements
        /// </summary>
        /// <returns>The number of hidden elements</returns>
        public int getHiddenCount()
        {
            return myDiagram.DiagramVisibility.HiddenCount;
        }

        /// <summary>
        /// Return model id of a hidden element
        /// </summary>
        /// <param name="index">The index of the hidden element</param>
        /// <returns>The model id of the hidden element</returns>
        public int getHidden(int index)
        {
            // A hidden id with no element, or an id of zero or below, returns -1.
            int diagId = myDiagram.DiagramVisibility.HiddenId(index);
            if (diagId > 0)
            {
                ILBElement el = (ILBElement)myDiagram.getDiagramElement(diagId);
                if (el != null)
                    return el.ModelId;
            }
            return -1;
        }
        //systems methods

        /// <summary>
        /// IDE calls this to get the control to be hosted by our drawing.
        /// Return the <c>DrawingView</c> we have.
        /// </summary>
        /// <returns>The control to host</returns>
        public Control GetControl()
        {
            if (myDiagramView == null)
            {
                // The view is created once and reused for every model set later.
                myDiagramView = new LBDiagramView();
                myDiagramView.Dock = DockStyle.Fill;
                if (myDiagram != null)
                {
                    myDiagramView.setDrawing(myDiagram);
                    myDiagramView.Tool = new LBEventHandler();
                }
            }
            return myDiagramView;
        }

        /// <summary>
        /// Display the inplace editor for the specified element, if any
        /// </summary>
        /// <param name="id">Model id of the element</param>
        /// <returns>True if the operation was successful</returns>
        public bool ShowInplaceEditor(int id)
        {
            int diagId = myDiagram.GetIdByModelId(id);
            if (diagId > 0)
            {
                IDElement diagel = myDiagram.getDiagramElement(diagId);
                // Without a view or a live element there is nothing to edit.
                if (diagel == null || myDiagramView == null)
                    return false;
                return myDiagramView.ShowInplaceEditor(diagel.BaseShapeInplace);
            }
            return false;
        }

        /// <summary>
        /// Lay out the diagram (per algorithm and properties)
        /// </summary>
        public void Layout()
        {
            // perform "emergency" layout, replacing locations of
            // all nodes in the diagram
            myDiagram.layout(false);
        }

        /// <summary>
        /// Zoom in
        /// </summary>
        public void ZoomIn()
        {
            myDiagramView.zoomIn();
        }

        /// <summary>
        /// Zoom out
        /// </summary>
        public void ZoomOut()
        {
            myDiagramView.zoomOut();
        }

        /// <summary>
        /// Restore 100% zoom
        /// </summary>
        public void SetActualSize()
        {
            myDiagramView.setActualSize();
        }

        /// <summary>
        /// Zoom to fit the diagram into the window
        /// </summary>
        public void FitInWindow()
        {
            myDiagramView.fitInWindow();
        }

        /// <summary>
        /// Enter a tool state to create a link
        /// </summary>
        /// <param name="id">model id of the source </param>
        /// <returns>True if the operation was successful</returns>
        public bool initiateAddLink(int id)
        {
            if (myDiagramView == null)
                return false;
            int diagId = myDiagram.GetIdByModelId(id);
            // The check here is only for negative ids, unlike the positive-id checks in the
            // selection methods.
            if (diagId < 0)
                return false;
            IDNode node = myDiagram.getDiagramElement(diagId) as IDNode;
            if (node == null)
                return false;
            LBEventHandler handler = myDiagramView.Tool as LBEventHandler;
            CreateLBLinkTool operationTool = new CreateLBLinkTool();
            operationTool.OutgoingLink = true;
            operationTool.SourceNode = node;
            // set an edge bounds
            Rectangle bounds = node.NameShape.DisplayBox;
            // The tool starts from a simulated left-button press at the centre of the node's name
            // box. For example, a box at (10,20) sized 80x30 gives the point (50,35).
            MouseEventArgs e = new MouseEventArgs(
                MouseButtons.Left, 1, bounds.X + bounds.Width / 2,
                bounds.Y + bounds.Height / 2, 0);
            handler.InvokeToolMouseDown(operationTool, e);
            return true;
        }

        /// <summary>
        /// Enter a tool state to reroute a link
        /// </summary>
        /// <param name="linkId">model id of the link to reroute</param>
        /// <param name="oldEdgeId">model id of the current edge</param>
        /// <returns>True if the operation was successful</returns>
        public bool initiateRerouteLink(int linkId, int oldEdgeId)
        {
            if (myDiagramView == null)
                return false;
            int diagId = myDiagram.GetIdByModelId(linkId);
            if (diagId < 0)
                return false;
            IDLink link = myDiagram.getDiagramElement(diagId) as IDLink;
            if (link == null || link.Kind != LBElementKind.Link)
                return false;
            int oldId = myDiagram.GetIdByModelId(oldEdgeId);
            if (oldId < 0)
                return false;
            IDElement old = myDiagram.getDiagramElement(oldId);
            if (old == null || old.Kind == LBElementKind.Link)
                return false;
            // node ends can have different sub node ends
            int linkStart = old.Kind == LBElementKind.Subnode ?
                            link.Source.Parent.Id :
                            link.Source.Id;
            int linkEnd = old.Kind == LBElementKind.Subnode ?
                          link.Destination.Parent.Id :
                          link.Destination.Id;
            // The edge that is given must be one of the link's current ends.
            if (linkStart != oldId && linkEnd != oldId)
                return false; // can't move connector
            LBEventHandler handler = myDiagramView.Tool as LBEventHandler;
            RerouteLBLinkTool operationTool = new RerouteLBLinkTool();
            ArrayList pts = new ArrayList();
            // get handlers of the link
            ((IShape)link).addHandles(pts);
            // The first handle is treated as the source end and the last as the destination end,
            // so at least two handles are needed.
            if (pts.Count < 2)
                return false;
            operationTool.setData(new Object[] { linkStart == oldId ?
                                  pts[0] : pts[pts.Count - 1], link });
            Point pt = linkStart == oldId ? link.LinkShape.SourcePoint :
                       link.LinkShape.DestinationPoint;
            // use raw points as mouse location
            MouseEventArgs e = new MouseEventArgs(
                MouseButtons.Left, 1, pt.X, pt.Y, 0);
            // The press is placed on the raw end point of the link, so the reroute tool picks up
            // the end being dragged.
            handler.InvokeToolMouseDown(operationTool, e);
            return true;
        }

        /// <summary>
        /// Update view for the drawing
        /// </summary>
        public void repaint()
        {
            myDiagramView.repaintAll();
        }

        /// <summary>
        /// Initialize diagram on a new model, for the first time
        /// </summary>
        /// <param name="model">The visualization model.</param>
        private void InitDiagram(ILBModel model)
        {
            if (myDiagram == null)
            { // create diagram if doesn't exist
                myDiagram = new LBDiagram();
                // Handlers are attached only once, when the diagram is created; a reset keeps
                // them, so they are not added twice.
                myDiagram.LBDrawing = this;
                // add listeners for time of changing selections and diagram 
                myDiagram.SelectionChanged += new SelectionEventHandler(OnSelectionChanged);
                myDiagram.DiagramChanged += new DiagramEventHandler(OnDiagramChanged);
            }
            else
            { // make sure old model data isn't used for new model
                myDiagram.reset();
            }

            if (myDiagramView != null)
            {
                // set drawing for development GUI 
                myDiagramView.setDrawing(myDiagram);
                // reset tool to avoid watching for the old diagram
                myDiagramView.Tool = new LBEventHandler();
                // repaint old the drawing 
                myDiagramView.repaintAll();
            }
            // override default layout algorithm and properties (usually, 
            // the default is not available and project setting doesn't  
            // change model properties, so it makes sense to have predefined 
            // values for options which are set on model)	
            myDiagram.Layout.setAlgorithm("tree");
            // These tree layout options are used when Layout() is called.
            myDiagram.Layout.setProperty("option.layout.tree.hierarchy",
                                         "Horizontal");
            myDiagram.Layout.setProperty("option.layout.tree.justification",
                                         "Center");

            // update the diagram when the model changes	
            myDiagram.Model = model;
        }

        /// <summary>
        /// called when the user changes the selected visualization element
        /// or elements
        /// </summary>
        private void OnSelectionChanged(IList<int> ids)
        {
            // update the plugin's visualization model with 
            // user's unique id  
            if (ids != null && ids.Count > 0)
            {
                // The model re-reads the selection itself through getSelected; an empty selection
                // sends no notification.
                myDiagram.Model.selectionChanged();
            }
        }

        /// <summary>
        /// called when the diagram is changed (bounds are updated)
        /// </summary>
        /// <param name="diagEvent"></param>
        private void OnDiagramChanged(IDiagramEvent diagEvent)
        {
            IDiagramEventItem[] diagItems =
                diagEvent.getEventItems(3, false);
            if (diagItems == null)
                return;
            //The same element for sure can't be bounded twice
            List<int> processedItems = new List<int>();
            for (int i = 0; i < diagItems.Length; ++i)
            {
                IDiagramEventItem item = diagItems[i];
                // change model's properties here, if needed
                if (item.DiagramElement.IsBoundsPersistent
                    && !processedItems.Contains(item.ElementId))
                {
                    processedItems.Add(item.ElementId);
                    // update model
                    switch (item.DiagramElement.Kind)
                    {
                        // Only nodes and links store their coordinates; other bounds-persistent
                        // kinds are ignored.
                        case "Node":
                            {
                                LBNodeShape nodeel = (LBNodeShape)item.DiagramElement;
                                myDiagram.Model.setProperty(nodeel.ModelId,
                                    LBModelProperties.Coordinates,
                                    DesignPropUtil.NodeBoundsToString(nodeel));
                            }
                            break;
                        case "Link":
                            {
                                LBLinkShape linkel = (LBLinkShape)item.DiagramElement;
                                myDiagram.Model.setProperty(linkel.ModelId,
                                    LBModelProperties.Coordinates,
                                    DesignPropUtil.LinkPointsToString(linkel));
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    public class IDEInitializer
    {
        public static void IDERegister()
        {
            // One drawing instance is registered as the service for the whole IDE session.
            ElreviaIDE.AddService(typeof(ILBDrawing), new LBDrawing());
        }
    }
}
