using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// a manager allowing to handle elements selection
    /// </summary>
    public interface IDiagramSelection
    {
        /// <summary>
        /// gets the currently selected elements
        /// </summary>
        ICollection SelectedDiagramElements { get; }

        /// <summary>
        /// Selected element by position in the selection list.
        /// </summary>
        IDElement this[int index]
        {
            get;
        }

        /// <summary>
        /// the number of the selected elements
        /// </summary>
        int SelectedCount { get; }

        /// <summary>
        /// the first element in the list of currently selected elements
        /// </summary>
        IDElement FirstSelectedElement { get; }

        /// <summary>
        /// the last element in the list of currently selected elements
        /// </summary>
        IDElement LastSelectedElement { get; }


        /// <summary>
        /// indicates whether the element with the given id has been selected
        /// </summary>
        bool isSelected(Int32 id);


        /// <summary> Removes all selection. </summary>
        void clearSelection();

        /// <summary> Adds a selection. </summary>
        void addSelection(Int32 id);

        /// <summary> Adds a selection. </summary>
        void addSelection(ICollection elementsTSelect, params ApplicableShape[] checkers);

        /// <summary> Removes a selection. </summary>
        void removeSelection(Int32 id);

        /// <summary> Sets a selection. </summary>
        void setSelection(Int32 id);

        /// <summary> Sets a selection. </summary>
        void setSelection(ICollection elementsToSelect, params ApplicableShape[] checkers);

        /// <summary> Selects all elements. </summary>
        void selectAll(params ApplicableShape[] checkers);

        /// <summary>
        /// indicates whether of not the selection can be invoked from GUI 
        /// </summary>
        bool SelectionEnabled
        {
            get;
            set;
        }
    }
}
