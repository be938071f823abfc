using System;

namespace Elrevia.Together.Diagram
{
    public interface IDiagramVisibility
    {
        /// <summary>
        /// Hides the given element
        /// </summary>
        void HideElement(int refId);

        /// <summary>
        /// Makes visible the given element
        /// </summary>
        void ShowElement(int refId);

        /// <summary>
        /// Turns a filter category on or off.
        /// </summary>
        void enableFilter(String category, bool enable);

        /// <summary>
        /// syncrhonizes hidden / shown elements with the given 
        /// hidden elements in the diagram
        /// </summary>
        void updateVisibility();
        /// <summary>
        /// synchronises state for a given diagram node 
        /// </summary>
        void updateVisibility(int refId);

        /// <summary>
        /// Elements hidden by a filter category, or hidden explicitly.
        /// </summary>
        IDElement[] filteredElements(String category);

        IDElement[] hiddenElements();

        bool IsElementFiltered(IDElement diagElement);

        /// <summary>
        /// indicator indicating whether currently inside an element prune node 
        /// </summary>
        bool IsElementHidden(Int32 refId);

        /// <summary> Accessor. </summary>
        int HiddenCount { get; }

        /// <summary> gets the hidden element on the index </summary>
        /// <param name="index">index in the hidden elements Id list</param>
        /// <returns>the element on the given index</returns>
        int HiddenId(int index);
    }
}
