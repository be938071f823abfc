/*
 * A diagram change event for one diagram id that is itself an event group, split further into link
 * and node groups. copy takes a predicate over the items.
 */
using System;
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    
    public interface IDiagramEvent : IDiagramEventGroup
    {
        //fields
        int DiagramID { get; }
        
        // accesors
        IDiagramEventGroup LinkGroup { get; }
        IDiagramEventGroup NodeGroup { get; }

        // methods
        ICollection getEventItemsCollection();
        IDiagramEvent copy(Predicate<IDiagramEventItem> include);
    }
}
