using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Specifies all general properties of an inplace editor.
    /// An object implementing this interface shows how to "talk" to the editor.
    /// </summary>
    public interface IShapeInplace
    {
        /// <summary> Accessor. </summary>
        String Type { get; }

        /// <summary> Accessor. </summary>
        Rectangle Bounds { get; }

        /// <summary> Accessor. </summary>
        String Text { get; }

        /// <summary> Accessor. </summary>
        String ToolTip { get; }

        /// <summary> Accessor. </summary>
        Font Font { get; }

        /// <summary> Accessor. </summary>
        IShape Shape { get; }

        /// <summary> This method is called when the "inplace" element has just been changed. </summary>
        /// <param name="newText">    The new text.  </param>
        void OnEditFinished(String newText);
    }
}
