/*
 * Viewmap that creates a StatementShape for each statement reference and places every child under
 * the "Top" view. Adding and removing children casts the parent to StatementShape and delegates to
 * that shape's own methods, so the parent must be a StatementShape.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.DiagramInteraction.Shapes
{
	public class StatementViewmap : BaseViewmap 
	{
		public StatementViewmap() {}
		
		public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, String view)
		{
			return new StatementShape(reference, parent);
		}
		
		public override String getChildShapeView(IDiagramElement parent, Reference reference)
		{
			return "Top";
		}
		
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((StatementShape) parent).addDiagramElement(child); 
		}
		
		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((StatementShape) parent).removeDiagramElement(child);
		}
		
	}
}
