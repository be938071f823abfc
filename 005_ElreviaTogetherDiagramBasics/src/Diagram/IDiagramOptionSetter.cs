/*
 * Two callback contracts over a diagram drawing: one handles the diagram, the other sets a named
 * option to an untyped value.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramOptionHandler
    {
        void handle(IDiagramDrawing diagram);
    }

    public interface IDiagramOptionSetter
    {
        void setOption(IDiagramDrawing diagram, string optionName, object optionValue);
    }
}
