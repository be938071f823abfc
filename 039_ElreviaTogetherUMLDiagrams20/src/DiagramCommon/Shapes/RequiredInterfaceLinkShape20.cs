/*
 * Draws a required interface link whose look depends on whether its destination has the
 * "view_as_class" property. Without that property it is a solid line ending in an arc; with it, a
 * dotted line ending in an arrow.
 */
using System.Drawing.Drawing2D;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Represents a UML2 required interface link on the diagram.
	/// </summary>
	public class RequiredInterfaceLinkShape20 : DiagramLinkShape
	{
		
		public RequiredInterfaceLinkShape20 (Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
			: base(reference, parent, source, dest)
		{ }
		
		protected override ShapeStyle createStyle()
		{
			return new TheSFLinkStyle();
		}

		protected override void updateStyle()
		{
			bool isSolid = !Destination.ElementReference.hasProperty("view_as_class");
			Style.LineStyle = isSolid? DashStyle.Solid : DashStyle.Dot;
			((StaticShapeStyle)Style).fixState("linkStyle");
			// The end decoration uses the same flag as the line style, so the two always change
			// together.
			setEndDecoration (isSolid? "pointer_arc" : "pointer_arrow");
		}
	}
}
