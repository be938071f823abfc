/*
 * Factory contract that builds a toolbar item for a given diagram drawing, exposing a Windows
 * Forms ToolStripItem as its UI control.
 */
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramToolbarItem
    {
        ToolStripItem UIControl { get; }
    }

    public interface IDiagramToolbarItemFactory
    {
        IDiagramToolbarItem creteToolbarItem(IDiagramDrawing diagram);
    }
}
