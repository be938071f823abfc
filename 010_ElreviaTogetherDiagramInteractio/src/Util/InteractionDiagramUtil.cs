/*
 * Finds the drawn shape on a diagram for a model entity, going from the entity to its diagram
 * reference and then to the diagram element.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.DiagramInteraction.Util
{

	public class InteractionDiagramUtil
	{
		public static IDiagramElement FindShapeForEntity(IDiagramDrawing diagram, Entity entity)
		{
			if (entity == null)
			{
				return null;
			}
			Reference reference = diagram.DiagramReference.FindReferenceForOrigin(entity);
			return FindShapeForReference(diagram, reference);
		}

		public static IDiagramElement FindShapeForReference(IDiagramDrawing diagram, Reference reference)
		{
			if (reference == null)
			{
				return null;
			}
			// Looks the shape up by the reference's unique-name ID; a null entity or reference
			// gives null.
			return diagram.getDiagramElement(reference.getUniqueName().getID());
		}
	}
}
