/*
 * Toolbar entry that exposes its Windows Forms ToolStripItem.
 */
using System.Windows.Forms;

namespace Elrevia.Together.Diagram
{
    public interface IDiagramToolbarItem
    {
        ToolStripItem UIControl { get; }        
    }    
}
