/*
 * Describes one diagram update: the drawing it targets, whether it is a total update, and the
 * added and changed elements.
 */
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramUpdateDelta
    {
        IDiagramDrawing DiagramDrawing { get; }

        bool IsTotalUpdate { get; }

        ICollection AddedDiagramElements { get; }

        ICollection ChangedDiagramElements { get; }
    }
}
