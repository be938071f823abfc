/*
 * Declares selection over diagram elements identified by integer ids, with queries for the
 * selected set, ids, count, and first and last elements, plus operations to clear, add, remove,
 * replace or select all.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DrawingSurface;
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramSelection
    {
        ICollection SelectedDiagramElements { get; }
        IIdCollection SelectedIds { get; }
        int SelectedCount { get; }
        IDiagramElement FirstSelectedElement { get; }
        IDiagramElement LastSelectedElement { get; }
        bool isSelected(int id);

        void clearSelection();

        void addSelection(int id);

        /// <summary>
        /// Callers may pass zero or more ApplicableShape checkers, and if they pass none, the
        /// params array is empty rather than null.
        /// </summary>
        void addSelection(ICollection elementsTSelect, params ApplicableShape[] checkers);

        void removeSelection(int id);
        void setSelection(int id);
        void setSelection(ICollection elementsToSelect, params ApplicableShape[] checkers);

        void selectAll(params ApplicableShape[] checkers);

        bool SelectionEnabled { get; set; }
    }
}
