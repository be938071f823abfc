/*
 * Creates the shape for a nested enumeration literal element. The literal is always created as an
 * EnumLiteralShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class EnumLiteralViewmap : InnerNodeViewmap
	{
		public EnumLiteralViewmap()
			: base()
		{
		}

		/// <summary>
		/// This is the only factory override, so every literal is drawn as an EnumLiteralShape.
		/// </summary>
		protected override IDiagramElement createInnerDiagramElement(Reference reference, IDiagramElement parent)
		{
			return new EnumLiteralShape(reference, parent);
		}
	}
}
