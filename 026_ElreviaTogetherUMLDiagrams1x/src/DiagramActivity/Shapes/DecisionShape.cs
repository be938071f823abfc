using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
    /// <summary>
    /// Shape for Activity Decision.
    /// </summary>
    public class DecisionShape : TopShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionShape"/> class with the specified reference and parent.
        /// </summary>
        /// <param name="reference">The reference to the decision.</param>
        /// <param name="parent">The parent diagram element.</param>
        public DecisionShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
        }

        /// <summary>
        /// Creates the figure for the decision shape.
        /// </summary>
        /// <returns>An instance of <see cref="DecisionFigure"/>.</returns>
        protected override AbstractFigure createFigure()
        {
            // A new figure is built on every call, so no figure instance is shared between
            // decision shapes.
            return new DecisionFigure();
        }

        /// <summary>
        /// Creates the default container for the decision shape.
        /// </summary>
        /// <returns>Null as there is no default container.</returns>
        protected override ILayoutableShapeContainer createDefaultContainer()
        {
            // The result is null rather than an empty container, so anything that uses this
            // override's result has to cope with there being no container.
            return null;
        }
    }
}
