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
	/// Represents a note link.
	/// </summary>
	public class NoteLinkShape : DiagramLinkShape
	{
		/// <summary>
		/// Create a note link.
		/// </summary>
		/// <param name="reference">attached abstraction-model element.</param>
		/// <param name="parent">the parent</param>
		/// <param name="source">the start shape</param>
		/// <param name="dest">the end shape</param>
		public NoteLinkShape(Reference reference, 
													 	 IDiagramElement parent,
													 	 IDiagramElement source,
													 	 IDiagramElement dest) : 
			base(reference, parent, source, dest)
		{}

		/// <summary>
		/// Creates the link style.
		/// </summary>
		protected override ShapeStyle createStyle() 
		{
			return (new TheLinkStyle());
		}

		private class TheLinkStyle : DynamicShapeStyle
		{
			/// <summary>
			/// Built once and shared by every note link, because getInitialState returns this same
			/// instance each time.
			/// </summary>
			private static Hashtable table;
			static TheLinkStyle()
			{
				table = new Hashtable(3, 1.0f);
				// Purple, with red 128, green 0 and blue 128.
				table[ShapeStyleProperties.ForeColor] = Color.FromArgb(128, 0, 128);
				// The dashed line is set once in the initial state, because this class does not
				// override updateStyle to set it for each destination.
				table[ShapeStyleProperties.LineStyle] = System.Drawing.Drawing2D.DashStyle.Custom;
			}

			protected override Hashtable getInitialState() 
			{
				return table;
			}
		}
	}
}
