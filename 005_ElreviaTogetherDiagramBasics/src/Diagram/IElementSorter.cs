/*
 * Single-method contract that takes an element and a metaclass string and returns a bool.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IElementSorter
    {
        bool sort(IDiagramElement element, string metaclass);
    }
}
