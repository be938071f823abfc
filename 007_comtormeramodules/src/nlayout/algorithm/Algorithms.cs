/*
 * Declares the contract between a layout manager and a layout algorithm: the algorithm receives a
 * request holding the graph, property manager, print options, diagram type and visible-area
 * proportion, and reports back through a response holding a graph and a result flag.
 */
#region Using directives

using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.structure;
using com.tormera.modules.nlayout.identification;

#endregion

namespace com.tormera.modules.nlayout.algorithm
{
    public interface Algorithm
    {
        /// <summary>
        /// Output goes into the response object the caller supplies, as well as the boolean return
        /// value.
        /// </summary>
        bool doLayout(ManagerRequest request, ManagerResponse response);
    }

    public interface ManagerResponse
    {
        com.tormera.modules.nlayout.graph.Graph Graph { get; set; }
        bool Result { get; set; }
    }

    public interface ManagerRequest
    {
        PropertyManager PropertyManager { get; set; }
        com.tormera.modules.nlayout.graph.Graph Graph { get; set; }
        PrintOptions PrintOptions { get; set;}
        com.tormera.modules.nlayout.uml.DiagramType DiagramType { get; set; }    //	to keep a diagram type
        double VisibleAreaProportion { get; set; }
    }
}
