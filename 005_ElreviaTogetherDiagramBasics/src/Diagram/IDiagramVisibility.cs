/*
 * Visibility contract for diagram elements: filters are toggled per string category, visibility is
 * refreshed for the whole diagram or for one element, and filtered or hidden elements can be
 * listed or tested individually.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramVisibility
    {
        void enableFilter(string category, bool enable);
        void updateVisibility();
        void updateVisibility(IDiagramElement diagElem);
        IDiagramElement[] filteredElements(string category);
        IDiagramElement[] hiddenElements();
        bool IsElementFiltered(IDiagramElement diagElement);
        bool IsElementHidden(IDiagramElement diagElement);
    }
}
