/*
 * Delegate types for batches passed to IDDrawing.execute and for handlers that receive diagram
 * events.
 */
namespace Elrevia.Together.Diagram
{
    public delegate void DiagramBatch(params object[] data);

    public delegate void DiagramEventHandler(IDiagramEvent diagEvent);
}
