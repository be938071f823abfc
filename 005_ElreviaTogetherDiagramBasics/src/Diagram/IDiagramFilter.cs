/*
 * A filter with a named category that decides, for each element, whether to hide it.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    
    public interface IDiagramFilter {
        String Category {
            get;
        }

        bool isToHide(IDiagramElement diagramElement);
    }
}
