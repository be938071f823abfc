using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// represents a structural element on a diagram
    /// </summary>
    public interface IDNode : IDElement
    {
        /// <summary> the node shape containing the entire node
        /// </summary>
        INodeShape NodeShape { get; }

        /// <summary>
        /// accessor layout item part of driver
        /// </summary>
        ILayoutItem LayoutItem { get; }

        /// <summary>
        /// The compartment changes that modify() will accept for this node.
        /// </summary>
        Modifiers PossibleModifiers
        {
            get;
        }

        void modify(Modifiers modifiers);

        bool Backward
        {
            get;
            set;
        }

        /// <summary>
        /// specifies whether or not this node represents a label
        /// </summary>
        bool IsLabelNode { get; }


        /// <summary>
        /// Connection traits of the node shape.
        /// </summary>
        bool HasCircleFigure { get; }
        //not relevant for label node


        bool LatteralSideConnected { get; }
        //not relevant for label node


        bool LinkOrthogonalAttached { get; }
        //not relevant for label node

        INodeShape NameShape { get; }
    }
}
