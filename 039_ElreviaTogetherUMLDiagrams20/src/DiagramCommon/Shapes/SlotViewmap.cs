using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Defines how the inner shape of a UML2 slot is created.
	/// </summary>
	internal class SlotViewmap : InnerNodeViewmap
	{
		public SlotViewmap(): base() {}

		protected override IDiagramElement createInnerDiagramElement (Reference reference, IDiagramElement parent)
		{
			// Slots reuse the UML 1.x inner member shape whose inplace editor works on the name.
			return new UMLDiagrams1x.Common.Diagram.Shapes.InnerMemberWithInplaceAsNameShape (reference, parent);
		}
	}
}
