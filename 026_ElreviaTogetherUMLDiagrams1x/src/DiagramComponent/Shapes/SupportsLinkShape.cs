using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    /// <summary>
    /// Diagram link shape for the Supports relationship.
    /// </summary>
    public class SupportsLinkShape : DiagramLinkShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportsLinkShape"/> class.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="source">The source.</param>
        /// <param name="dest">The dest.</param>
        public SupportsLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
            : base(reference, parent, source, dest)
        {
        }

        /// <summary>
        /// The dependency links of component and deployment diagrams share this shape: a plain dependency is
        /// dashed with an arrow at its supplier, one stereotyped "supports" (026's DependencyLinkCreatePerformer
        /// tells the two apart by it) is the solid line to the supported interface.
        /// </summary>
        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createCustomBorderStyle();
        }

        protected override void updateStyle()
        {
            bool supports = "supports" == ElementEntity.getPropertyValue("@stereotype");
            this.Style.LineStyle = supports ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Custom;
            setEndDecoration(supports ? "pointer_none" : "pointer_arrow");
            this.Style.fixState("linkStyle");
        }
    }
}
