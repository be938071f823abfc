/*
 * Contract for a link that joins a source shape and a destination shape through an ordered point
 * list. The list can be read whole or by index, replaced, split at a coordinate or joined back.
 * The link also carries a style and label shapes whose positions can be refreshed.
 */
using System.Drawing;
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public interface ILinkShape : IShape, IVisibleObject
    {
        IShape SourceShape
        {
            get;
            set;
        }

        IShape DestinationShape
        {
            get;
            set;
        }

        int PointCount
        {
            get;
        }

        Point SourcePoint
        {
            get;
        }

        Point DestinationPoint
        {
            get;
        }

        Point[] getPointArray();

        Point getPointAt(int index);

        /// <summary>
        /// Returns a bool, so callers can tell whether the replacement points were accepted.
        /// </summary>
        bool setPoints(ICollection newPoints);

        /// <summary>
        /// Returns an int for the split at (x, y), whereas joinSegments reports its outcome as a
        /// bool.
        /// </summary>
        int splitSegment(int x, int y);

        /// <summary>
        /// returns false if the new start/endpoint are not on one segment
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        bool joinSegments(int x, int y);

        LinkShapeStyle LinkStyle
        {
            get;
            set;
        }

        ICollection LabelShapes
        {
            get;
        }

        void updateLabelPositions();

        ICollection GetLabelsInfos();
    }
}
