/*
 * Single-method contract asked to ensure that a given child diagram element is shown.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IShowChild
    {
        void ensureChildShown(IDiagramElement child);
    }
}
