/*
 * Contract for a node shape with settable minimum, maximum and preferred sizes. It also offers
 * size-dependent variants of those sizes, a transparency flag, link-attach and background boxes,
 * and inset correction against a container.
 */
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
    public interface INodeShape : IShape, IVisibleObject
    {
        Size MinimumSize
        {
            get;
            set;
        }

        Size MaximumSize
        {
            get;
            set;
        }

        Size PreferredSize
        {
            get;
            set;
        }

        /// <summary>
        /// These take a size argument, unlike the stored MinimumSize, MaximumSize and PreferredSize
        /// properties.
        /// </summary>
        Size getMinimumSize(Size size);

        Size getMaximumSize(Size size);

        Size getPreferredSize(Size size);

        bool setToPreferredSize();

        bool Transparent
        {
            get;
            set;
        }

        Rectangle LinkAttachBox
        {
            get;
        }

        Rectangle BackgroundBox
        {
            get;
        }

        Insets correctInsets(Insets containerInsets); 

    }
}
