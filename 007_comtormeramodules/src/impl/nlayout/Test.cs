using System;
using System.Windows.Forms;
using com.tormera.modules.nlayout.uml;

namespace com.tormera.modules.impl.nlayout
{
    /// <summary> Test interface.
    ///
    /// </summary>

    public interface Test
    {
        /// <summary>
        /// Returned as Object, so callers must cast the viewer to the type they expect.
        /// </summary>
        Object Viewer // Get viewer

        {
            get;

        }
        /// <summary>
        /// Graph, diagram type and property manager can only be set, not read back.
        /// </summary>
        com.tormera.modules.nlayout.graph.Graph Graph // Set graph

        {
            set;

        }
 
        com.tormera.modules.nlayout.uml.DiagramType DiagramType // Set diagram type

        {
            set;

        }
 
        com.tormera.modules.nlayout.adjustment.PropertyManager PropertyManager // Set property manager

        {
            set;

        }
 
    }
}
