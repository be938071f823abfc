/*
 * Self-positioning decoration drawn on a link. Callers set its stroke and fill colors, fill state,
 * center and rotation angle in radians, and paint it with or without an explicit color. They can
 * also query its attach point, original size and bounds.
 */
using System.Drawing;


namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public interface IAutomaticLinkDecoration
    {
        string Id
        {
            get;
        }

        void setColor(Color color);

        void setFillColor(Color color);

        void paint(IDrawingGraphics g);
        void paint(IDrawingGraphics g, Color color);

        void setCenter(int centerX, int centerY);
        void setRotationAngle(float angleInRadians);

        void setFilled(bool filled);

        PointF getLinkAttachPoint();

        SizeF getOriginalSize();

        Rectangle getBounds();
    }
}
