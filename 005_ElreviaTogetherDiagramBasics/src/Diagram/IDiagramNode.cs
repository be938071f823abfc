/*
 * Declares a diagram node that is also a shape, with its node shape, layout item, modifier support
 * and a settable Backward flag.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Layout.stub;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IDiagramNode : IDiagramElement, IShape
    {
        INodeShape NodeShape { get; }

        ILayoutItem LayoutItem { get; }

        Modifiers PossibleModifiers { get; }
        /// <summary>
        /// The Modifiers members 1, 2 and 4 each occupy a distinct bit.
        /// </summary>
        void modify(Modifiers modifiers);

        bool Backward { get; set; }
    }
}
