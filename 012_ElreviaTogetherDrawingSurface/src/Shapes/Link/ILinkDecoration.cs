using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    /**
 * Interface for Link Decorations which could be associated with lines
 */
    public interface ILinkDecoration
    {

        /**
         * Adjust the last point of link with the length of decoration. Current decorations has not any lengths => just return lastPoint.
         * @param lastPoint last point of the link
         * @param penultimatePoint penultimate point of the link.
         * @return advanced last point
         */
        Point advanceLinkEndPoint(Point lastPoint, Point penultimatePoint);

        /**
         * Sets the color of every decoration
         */
        void setColor(Color color);

        /**
 * Sets decoration to be filled or not
         */
        void setFilled(bool filled);

        /**
        * Paints the decoration
 *@param g - draw context
 *@param  p1 penultimate point - the end point of the link is (last) p2
 *@param  p2 last point - the end point of the link

         * */
        void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground);

        /// <summary>
        /// Box covering the decoration painted for the same p1 and p2.
        /// </summary>
        Rectangle getBounds(Point p1, Point p2);
    }
}
