/*
 * Shape for an enumeration nested inside another classifier, shown as a member row with in-place
 * name editing.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class InnerEnumerationShape : InnerMemberWithInplaceAsNameShape
	{
		public InnerEnumerationShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}
}
