/*
 * Supplies the creation step for a Note Link drawn from a note: a link may be made only when the
 * note is one of its ends and the other end passes the classifier-relation check, and a created
 * link is also placed on the diagram that shows the note.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Create
{
	/**
	 * Performer for create link in node
	 */
	public class NodeCreateNoteLinkPerformer: CreateLinkPerformer
	{

		protected override bool CanCreate(Entity container, Entity link, Entity source, Entity destination)
		{
			// The end compared against the container picks the one to check: if the source is the
			// note, the destination is tested, otherwise the source is.
			return (container is Note) && (Equals(source, container) || Equals(destination, container)) && TypesUtil.CanEstablishClassifiersRelation((Note)container, Equals(source, container) ? destination : source);
		}

		protected override Entity Create(Entity container, Entity link, Entity source, Entity destination)
		{
			NoteLink noteLink;
			if (CreateElement(out noteLink, container, "Note Link", source, destination))
			{
				var noteWrapper = DiagramClassUtils.GetDiagramElement((Element) container);
				var ownerDiagram = noteWrapper.OwnerDiagram;
				if(ownerDiagram.CanAddElement((Element)noteLink))
					ownerDiagram.AddElement((Element)noteLink);
			}
			return noteLink;
		}
	}
}
