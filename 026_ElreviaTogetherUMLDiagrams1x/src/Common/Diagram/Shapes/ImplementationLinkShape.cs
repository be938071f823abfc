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
	/// Represents an implementation link.
	/// </summary>
	public class ImplementationLinkShape : DiagramLinkShape
	{
		/// <summary>
		/// Create an implementation link.
		/// </summary>
		/// <param name="reference">attached abstraction-model element.</param>
		/// <param name="parent">the parent</param>
		/// <param name="source">the start shape</param>
		/// <param name="dest">the end shape</param>
		public ImplementationLinkShape(Reference reference, 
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

		/// <summary>
		/// Update the Style according to display preferences.
		/// </summary>
		protected override void updateStyle() 
		{
			// The direct cast throws if the destination's reference is not a PropertyMap. Only the
			// presence of "$circleView" is tested, not its value.
			bool hasCircleView = ((PropertyMap) Destination.ElementReference).hasProperty("$circleView");
			
			// Circle-view targets get a solid line with no arrowhead; all other targets get a
			// custom-dashed line ending in a triangle.
			this.Style.LineStyle = hasCircleView ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Custom;
			setEndDecoration(hasCircleView ? "pointer_none" : "pointer_triangle");
			this.Style.fixState("linkStyle");

			return;
		}

		private class TheLinkStyle : DynamicShapeStyle
		{
			/// <summary>
			/// Built once per type and returned as-is by getInitialState, so all implementation
			/// links share one table instance.
			/// </summary>
			private static Hashtable table;
			static TheLinkStyle()
			{
				table = new Hashtable(2, 1.0f);
				table[ShapeStyleProperties.ForeColor] = Color.FromArgb(0, 128, 128);
			}

			protected override Hashtable getInitialState() 
			{
				return table;
			}
		}
	}
}
