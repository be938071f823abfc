/*
 * Pairs a link label node shape with an integer position.
 */
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
    public interface ILinkLabelInfo
    {
        INodeShape getLabel();

        int getPosition();
    }
}
