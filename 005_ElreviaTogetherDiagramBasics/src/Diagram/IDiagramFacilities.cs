/*
 * Returns a tool for a tool type string, plus optional extra arguments.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
    using System;
    using Elrevia.Together.DrawingSurface;

    public interface IDiagramFacilities {
        ITool getTool(String toolType, params Object[] data);
    }
}
