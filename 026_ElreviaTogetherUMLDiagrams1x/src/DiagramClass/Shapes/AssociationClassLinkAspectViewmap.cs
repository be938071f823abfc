/*
 * Viewmap for association-class link aspects, built on DecisionViewmap. It creates an
 * AssociationClassLinkAspectShape for the view named exactly "Top" and returns null for any other
 * view name.
 */
using Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
	public class AssociationClassLinkAspectViewmap : DecisionViewmap
	{
		public AssociationClassLinkAspectViewmap()
		{
      
		}

		public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
		{
			if ("Top" == view) {
						return new AssociationClassLinkAspectShape(reference, parent);		
						}
		return null;
		}
		


	}
}
