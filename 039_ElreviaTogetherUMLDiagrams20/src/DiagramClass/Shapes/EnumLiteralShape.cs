/*
 * Shape for one enumeration literal, shown as a member row with in-place name editing inherited
 * from its base class.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class EnumLiteralShape : InnerMemberWithInplaceAsNameShape
	{
		public EnumLiteralShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}
}
