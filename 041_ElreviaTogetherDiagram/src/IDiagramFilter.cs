/*
 * A filter under a named category that decides for each element whether to hide it.
 */
using System;

namespace Elrevia.Together.Diagram
{
    public interface IDiagramFilter
    {
        bool isToHide(IDElement diagramElement);
        String Category
        {
            get;
        }
    }
}
