/*
 * Callback that receives a list of element ids making up a selection delta.
 */
using System.Collections.Generic;

namespace Elrevia.Together.Diagram
{
    public delegate void SelectionEventHandler(IList<int> deltaElemIds);
}
