/*
 * Declares the callback type that IDiagramDrawing.execute accepts, taking any number of object
 * arguments.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    
    public delegate void DiagramBatch(params Object[] data);
}
