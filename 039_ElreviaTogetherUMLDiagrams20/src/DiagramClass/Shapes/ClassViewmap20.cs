using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	/// <summary>
	/// Viewmap for classes and association classes. The parent must be a ClassShape20, otherwise
	/// the casts throw.
	/// </summary>
	public class ClassViewmap20 : MutableNodeViewmap
	{
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((ClassShape20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((ClassShape20)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new ClassShape20(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerClassShape(reference, parent);
		}
	}
}
