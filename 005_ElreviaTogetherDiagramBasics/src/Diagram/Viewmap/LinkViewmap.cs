namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap 
{
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Utils;


	/// <summary> Represents a <code>AbstractViewmap</code> specific for creating
	/// link diagram elements ( e.g. for links, inheritance links, bindings).
	/// </summary>
	public abstract class LinkViewmap : BaseViewmap
	{

		/// <summary> Constructor of a <code>LinkViewmap</code>. 
		/// </summary>
		protected LinkViewmap() : base() 
		{}


		/// <summary>
		/// Creates a new link diagram element between the diagram elements of the link's participants.
		/// </summary>
		/// <param name="reference">the link reference</param>
		/// <param name="parent">the parent diagram element</param>
		/// <param name="view">the view of the diagram element to be created</param>
		/// <returns>the created diagram element, or <code>null</code> if a participant is not on the diagram</returns>
		public override IDiagramElement createDiagramElement(Reference reference, 
			IDiagramElement parent, System.String view)
		{
			// Both ends must be connectable elements on the diagram; the cast assumes the
			// reference is a Link.
			IDiagramElement source = findElement(((Link) reference).Source, parent.Diagram);
			IDiagramElement destination = findElement(((Link) reference).Destination, parent.Diagram);
			if (source == null || destination == null) 
			{
				return null;
			}

			return createShape(reference, parent, source, destination);
		}


		/// <summary>
		/// Creates the shape representing the link.
		/// </summary>
		/// <param name="reference">the link reference</param>
		/// <param name="parent">the parent diagram element</param>
		/// <param name="source">the source diagram element</param>
		/// <param name="dest">the destination diagram element</param>
		/// <returns>the created diagram element</returns>
		protected virtual IDiagramElement createShape(Reference reference, 
			IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new DiagramLinkShape(reference, parent, source, dest);
		}


		/// <summary>
		/// Returns the parent element in which the specific reference should be embedded on the diagram.
		/// </summary>
		/// <param name="link">the given reference</param>
		/// <param name="diagram">the diagram where the element is embedded</param>
		/// <returns>the parent element</returns>
		public override Reference resolveContainer(Reference link, IDiagramDrawing diagram) 
		{
			// Places the link in the nearest container shared by both ends.
			IDiagramElement parent = null;

			IDiagramElement source = findElement(((Link) link).Source, diagram);
			IDiagramElement destination = findElement(((Link) link).Destination, diagram);
			if (source == null || destination == null) 
			{
				return null;
			}

			IDiagramElement beginDiag = source;
			IDiagramElement endDiag = destination;
			if (beginDiag != endDiag) 
			{ // not the same parent

				int beginLevel = getElementShapeLevel(beginDiag);
				int endLevel = getElementShapeLevel(endDiag);
				int minLevel = System.Math.Min(beginLevel, endLevel);
				// The deeper end is lifted to the other's depth; e.g. levels 3 and 1 lift the
				// source by two.
				int levelDiff = beginLevel - endLevel;
				if (levelDiff > 0) 
				{
					beginDiag = getUpperContainer(beginDiag, System.Math.Abs(levelDiff));
				} 
				else if (levelDiff < 0) 
				{
					endDiag = getUpperContainer(endDiag, System.Math.Abs(levelDiff));
				}

				// When lifting one end reaches the other end, that end contains it, and the link
				// goes in that end's parent.
				if (beginDiag == destination || endDiag == source) 
				{
					// This means that the creation of this relation is directed to the
					// other direction for packages an so we have to resolve the
					// correct parent for it
					parent = beginDiag.Parent;
				}
				else 
				{
					// --------------------
					//    resolve parent
					// --------------------
					IDiagramElement sourceChild = null;
					IDiagramElement destChild = null;
					// Both ends climb together until they meet, recording the children just below
					// the meeting point.
					for (int i = 0; i < minLevel; i++) 
					{
						if (beginDiag == endDiag) 
						{
							break;
						}
						sourceChild = beginDiag;
						destChild = endDiag;
						beginDiag = beginDiag.Parent;
						endDiag = endDiag.Parent;
					}
					ILayoutableDiagramElementContainer beginParent = beginDiag.ElementContainer.getDiagramElementContainer(sourceChild);
					// Both lookups use beginDiag's container; if the two children sit in the same
					// inner container, the common element holds the link.
					ILayoutableDiagramElementContainer endParent = beginDiag.ElementContainer.getDiagramElementContainer(destChild);
					if (beginParent == endParent) 
					{
						parent = beginDiag;
					} 
					else 
					{
						parent = beginDiag.Parent;
					}
				}
			} 
			else 
			{ // same parent
				parent = beginDiag.Parent;
			}

			// Assumes parent is not null here, which holds only while some parent exists on each
			// path.
			return parent.ElementReference;
		}


		/// <summary>
		/// Returns a level of a diagram element. Where diagram element starts on top-level is zero (0) level
		/// and every next diagram element childs has level increased by 1. 
		/// </summary>
		/// <param name="diagElem">the diagram element</param>
		/// <returns> level of diagram element in diagram
		/// </returns>
		protected int getElementShapeLevel(IDiagramElement diagElem)
		{
			// A top-level element of the root counts 1, since the root itself has Parent null.
			int count = 0;
			if (diagElem.Parent != null)
			{
				count++;
				count += getElementShapeLevel(diagElem.Parent);
			}
			return count;
		}

		/// <summary>
		/// Gets the upper container of diagElem with levelDiff getting layers up. 
		/// </summary>
		/// <param name="elemContainer">diagram element to get parent
		/// </param>
		/// <param name="levelDiff">container level difference</param>
		/// <returns>Parent of diagram element</returns>
		private IDiagramElement getUpperContainer(IDiagramElement elemContainer, int levelDiff)
		{
			IDiagramElement result = elemContainer;
			// Assumes at least levelDiff ancestors exist.
			for (int i = 0; i < levelDiff; i++) 
			{
				result = result.Parent;
			}
			return result;
		}

		/// <summary>
		/// Finds a diagram element that is in the given diagram and has the given participant as its reference.
		/// </summary>
		/// <param name="participant">the participant reference</param>
		/// <param name="diagram">the diagram</param>
		/// <returns>the desired diagram element, if present, <code>null</code> otherwise. </returns>
		protected IDiagramElement findElement(Element participant, IDiagramDrawing diagram)
		{
			if (participant == null) 
			{
				return null;
			}

			IDiagramElement result = diagram.getDiagramElement(participant.getUniqueName().getID());
			
			// Elements that exist but are not connectable count as absent.
			if (result == null || !result.Connectable)
			{
				return null;
			}
			
			return result;
		}
	}
}
