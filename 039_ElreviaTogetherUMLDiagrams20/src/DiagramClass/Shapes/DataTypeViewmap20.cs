/*
 * Connects data type elements to their shapes: a top-level element becomes a DataType20 and a
 * nested one becomes an InnerClassShape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class DataTypeViewmap20 : MutableNodeViewmap
	{
		public DataTypeViewmap20()
			: base()
		{
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The parent is cast to DataType20, so passing any other shape type throws
			// InvalidCastException instead of returning false.
			return ((DataType20)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((DataType20)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new DataType20(reference, parent);
		}

		/// <summary>
		/// Nested data types reuse the generic inner class shape rather than a data-type-specific
		/// one.
		/// </summary>
		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			return new InnerClassShape(reference, parent);
		}
	}
}
