/*
 * Viewmap for dispinterface nodes. createTopShape returns a DispInterfaceShape and
 * createInnerShape returns the common InnerInterfaceShape. Child additions and removals go to the
 * parent DispInterfaceShape, and its boolean result is returned.
 */
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.LanguageSupport.Delphi.Diagram
{
	public class DispInterfaceViewmap : MutableNodeViewmap
	{
		public DispInterfaceViewmap() : base()
		{
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The cast throws InvalidCastException for any parent that is not a
			// DispInterfaceShape.
			return ((DispInterfaceShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((DispInterfaceShape)parent).removeDiagramElement(child);
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
		{
			return new DispInterfaceShape(reference, parent);
		}

		protected override IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
		{
			// Only the top shape is Delphi-specific; the inner shape is the common UML interface
			// shape.
			return new Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes.InnerInterfaceShape(reference, parent);
		}
	}
}
