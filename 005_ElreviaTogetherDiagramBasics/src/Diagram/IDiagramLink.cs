/*
 * Declares a diagram link that is both a diagram element and a shape, with its source and
 * destination elements, link shape, end box sizes and locations, and sub-selected point indices.
 */
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramLink : IDiagramElement, IShape
    {
        IDiagramElement Source { get; }
        IDiagramElement Destination { get; }
        ILinkShape LinkShape { get; }
        Size SourceBoxSize { get; }
        Size DestinationBoxSize { get; }
        /// <summary>
        /// Box locations are set-only here, while box sizes are read-only.
        /// </summary>
        Point SourceBoxLocation { set; }
        Point DestinationBoxLocation { set; }
        ICollection SubSelectedPointIndices { get; }
    }
}
