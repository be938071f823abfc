/*
 * Defines the realization link shape: it ends in a "pointer_arrow" decoration and takes its style
 * from StyleFactory's custom border style.
 */
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.Shapes
{
	public class RealizationLinkShape20: DiagramLinkShape
	{
		public RealizationLinkShape20(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest): base(reference, parent, source, dest)
		{
			// Set in the constructor, so every instance draws the arrow from creation.
			setEndDecoration("pointer_arrow");
		}

        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createCustomBorderStyle();
        }

        private const string REALIZATION = "REALIZATION";
	}
}
