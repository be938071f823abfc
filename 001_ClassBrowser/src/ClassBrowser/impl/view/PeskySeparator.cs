/*
 * A ToolStripSeparator subtype that adds no behaviour of its own.
 */
using System.Windows.Forms;

namespace ClassBrowser.impl.view {
internal class PeskySeparator:ToolStripSeparator {
   public PeskySeparator()
   {}
}

}
