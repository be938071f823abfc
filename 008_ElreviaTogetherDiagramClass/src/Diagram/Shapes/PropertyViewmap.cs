/*
 * Builds the shape for a property shown inside another node. Every inner element this viewmap
 * creates is a PropertyShape bound to its model reference and parent.
 */
using System.Windows.Forms.VisualStyles;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	/// <summary>
	/// This class implements a viewmap for UML properties.
	/// </summary>
	public class PropertyViewmap : InnerNodeViewmap
	{
		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			// Both arguments are passed through unchanged, so the shape sits under the given
			// parent element.
			return new PropertyShape(reference, parent);
		}
	}
}
