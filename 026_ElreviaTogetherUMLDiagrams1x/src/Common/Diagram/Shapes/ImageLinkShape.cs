using System.Drawing;
using System.Collections;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>
	/// Represents an image link: a dashed gray line.
	/// </summary>
	public class ImageLinkShape : DiagramLinkShape
	{
		public ImageLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) :
			base(reference, parent, source, dest)
		{}

		protected override ShapeStyle createStyle()
		{
			return (new TheLinkStyle());
		}

		private class TheLinkStyle : DynamicShapeStyle
		{
			private static Hashtable table;

			static TheLinkStyle()
			{
				table = new Hashtable(3, 1.0f);
				table[ShapeStyleProperties.ForeColor] = Color.Gray;
				table[ShapeStyleProperties.LineStyle] = System.Drawing.Drawing2D.DashStyle.Dash;
			}

			protected override Hashtable getInitialState()
			{
				return table;
			}
		}
	}
}
