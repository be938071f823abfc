using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.InplaceEditor;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// general interface for a diagram view
    /// </summary>
    public interface IDView : IDrawingView
    {
        /// <summary>
        /// parent diagram
        /// </summary>
        IDDrawing Diagram
        {
            get;
        }

        /// <summary>
        /// shows the Inplace editor for the given IShapeInplace
        /// </summary>
        /// <param name="inplace">editor to show</param>
        /// <returns>false if failed</returns>
        bool ShowInplaceEditor(IShapeInplace inplace);

        /// <summary>
        /// The inplace editor currently open, if any.
        /// </summary>
        IInplaceEditor ActiveEditor
        {
            get;
        }
    }
}
