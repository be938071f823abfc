using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.InplaceEditor
{
    /// <summary>
    /// Text editor shown over a shape; the three events tell the view whether editing finished,
    /// lost focus or was cancelled.
    /// </summary>
    public interface IInplaceEditor
    {
        /// <summary>
        /// see Type class for mor information
        /// </summary>
        string Type
        {
            // Expected to match one of the InplaceType constants.
            get;
        }

        event InplaceEventHandler InplaceFinished;

        event InplaceEventHandler InplaceFocusLost;

        event InplaceEventHandler InplaceCanceled;

        string Value
        {
            get;
            set;
        }

        string ToolTip
        {
            get;
            set;
        }

        /// <summary>
        /// The returned Windows Forms control is what gets placed and sized with setBounds and
        /// setFont.
        /// </summary>
        Control getControl();

        void setBounds(Rectangle bounds);

        void setFont(Font font);

        /// <summary>
        /// returns false if the editor didn't use the key
        /// giving the key back to the view
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        bool OnTranslateAccelerator(Keys Key);

        IEditMenuAction EditMenuAction
        {
            get;
        }
    }
}
