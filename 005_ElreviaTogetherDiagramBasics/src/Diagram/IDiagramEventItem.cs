/*
 * One event entry: the element id, the element itself and an integer category.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramEventItem 
    {
        //fields 
        int ElementId { get; }
        IDiagramElement DiagramElement { get;}
        int Category { get; }
    }
}
