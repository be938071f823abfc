using System;
using System.Collections;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// indicates whether an event has occured during a diagram command execution
    /// </summary>
    public interface IDiagramEvent : IDiagramEventGroup
    {
        /// <summary>
        /// Identifies the diagram that raised the event, and splits its items into link and node
        /// groups.
        /// </summary>
        int DiagramID
        {
            get;
        }

        IDiagramEventGroup LinkGroup
        {
            get;
        }

        IDiagramEventGroup NodeGroup
        {
            get;
        }

        ICollection getEventItemsCollection();

        /// <summary>
        /// Returns an event holding only the items that the predicate accepts.
        /// </summary>
        IDiagramEvent copy(Predicate<IDiagramEventItem> include);
    }
}
