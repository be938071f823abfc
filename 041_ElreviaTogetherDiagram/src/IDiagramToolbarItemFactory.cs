/*
 * Builds a toolbar item for a given diagram through creteToolbarItem.
 */
namespace Elrevia.Together.Diagram
{
    public interface IDiagramToolbarItemFactory
    {
        IDiagramToolbarItem creteToolbarItem(IDDrawing diagram);
    }
}
