/*
 * Panel whose constructor turns on user painting, all-in-WM_PAINT drawing and double buffering.
 */
using System.Windows.Forms;

namespace Elrevia.Together.QAui.ImageExport
{
    class MyImagePane : Panel
    {
        internal MyImagePane()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
    }
}
