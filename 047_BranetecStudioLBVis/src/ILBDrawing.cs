using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.Interop;

namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// The GUID fixes the COM identity; changing it or reordering members breaks existing COM
    /// clients.
    /// </summary>
    [Guid("7E7F7A1C-2C3F-4535-AAF1-CF372985F88B")]
    [ComVisible(true)]
    public interface ILBDrawing
    {
        // return the drawing object as Elrevia.Studio.Interop.IInteropWindow
        IInteropWindow GetDrawing();
        // return the drawing object as .NET Control
        Control GetControl();
        // set the logic block model, this is the model which stores all the diagram elements
        void setLBModel(ILBModel model);
        // rebuild the diagram
        void ModelChanged();
        // select element in the diagram view
        void SelectElement(int id);
        // select one more element in the diagram view (useful for multiselections)
        void SelectOneMoreElement(int id);
        // get count of selected elements
        int getSelectedCount();
        // get selected element at index, use getSelectedCount to get number of selected elements
        int getSelected(int index);
        // instruct diagram view to show inplace editor for the element
        bool ShowInplaceEditor(int id);
        // make automatic layout, the diagram is rebuilt
        void Layout();
        // change diagram zoom factor
        void ZoomIn();
        // change diagram zoom factor
        void ZoomOut();
        // set diagram zoom factor to 100%
        void SetActualSize();
        // try to zoom, that the whole diagram fits in the view window
        void FitInWindow();
        // instruct diagram view to add new link starting at the given element
        bool initiateAddLink(int elementId);
        // instruct diagram view to change link end, specify the old edge id, which will be connected to the new edge,
        // if oldEdgeId is -1, than the link will be disconnected.
        // The new edge will be specified as an argument of the model method modelChanged
        bool initiateRerouteLink(int linkId, int oldEdgeId);
        // switch to the diagram, scroll to the element, if needed
        void ShowElement(int id);
        // rebuild the diagram so the element is no longer shown
        void HideElement(int id);
        // get count of hidden elements
        int getHiddenCount();
        // get hidden element at index, use getHiddenCount to get number of hidden elements
        int getHidden(int index);
        // switch to the diagram, scroll to the element
        void ScrollToElement(int id, bool center);
        // if the diagrm can't be repainted on the model changed event (e.g. changes in the model needed by rendering
        // will be made later, use this method to repaint the diagram after all model changes will be made
        void repaint();
    }
}
