/*
 * Lays out diagrams while giving message links special handling: "Message Link" is listed as
 * ignored for the base manager, and a message link's parent is the collaboration link shape
 * joining its source and destination. Every other element uses the base manager's parent logic.
 */
namespace Elrevia.Together.DiagramInteraction.Layout
{
	using System.Collections;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.DiagramExtensions.Layout;
	using Elrevia.Together.DiagramInteraction.Shapes;
	using Elrevia.Together.DiagramInteraction.Util;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	public class CollaborationLayoutManager : DiagramLayoutManager
	{
		public CollaborationLayoutManager(IDiagramDrawing diagram) : base(diagram)
		{
		}

		protected override IList getIgnoredElementsFrom()
		{
			IList ret = new ArrayList();
			ret.Add("Message Link");
			return ret;
		}

		/// <summary>
		/// Returns null when the link's model reference is deleted, when no collaboration is found,
		/// or when its diagram element is not a CollaborationLinkShape; forward is passed by
		/// reference to FindCollaboration.
		/// </summary>
		private IDiagramElement FindCollaborationShape(IDiagramElement messageLinkShape, ref bool forward)
		{
			Reference link = messageLinkShape.ElementReference;
			if (link.isDeleted())
			{
				return null;
			}			
			Reference sourceRef = link.Source as Reference;
			Reference destRef = link.Destination as Reference;
			Reference collaborationRef = InteractionModelUtil.FindCollaboration(sourceRef, destRef, ref forward);
			CollaborationLinkShape collaboration = null;
			if (collaborationRef != null)
			{
				collaboration = myDiagram.getDiagramElement(collaborationRef.getUniqueName().getID()) as CollaborationLinkShape;
			}
			return collaboration;
		}

		protected override IList getImmediateParents(IDiagramElement diagel)
		{
			if ("Message Link".Equals(diagel.getMetaclass()))
			{
				IList parents = new ArrayList();
				bool forward = true;
				IDiagramElement parentCollaboration = FindCollaborationShape(diagel, ref forward);
				if (parentCollaboration != null) 
				{
					parents.Add(parentCollaboration);
				}
				// When no collaboration shape is found, an empty list is returned rather than the
				// base result.
				return parents;
			}
			return base.getImmediateParents(diagel);
		}
	}
}
