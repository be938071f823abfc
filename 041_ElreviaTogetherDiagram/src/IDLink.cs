using System.Collections;

using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// represents a link between two elements on a diagram
    /// </summary>
    public interface IDLink : IDElement
    {
        #region general

        /// <summary>
        /// a link source element
        /// </summary>
        IDElement Source { get; }

        /// <summary>
        /// a link destination element
        /// </summary>
        IDElement Destination { get; }

        #endregion general

        #region link data

        /// <summary>
        /// a link shape containing a composite of body lines and have points
        /// </summary>
        ILinkShape LinkShape { get; }

        /// <summary>
        /// Sizes and locations of the boxes at each end of the link.
        /// </summary>
        Size SourceBoxSize { get; }

        Size DestinationBoxSize { get; }

        Point SourceBoxLocation
        {
            set;
        }

        Point DestinationBoxLocation
        {
            set;
        }

        /// <summary>
        /// Indices of link points selected individually inside the link.
        /// </summary>
        ICollection SubSelectedPointIndices { get; }

        bool Orthogonal { get; }


        #endregion link data
    }
}
