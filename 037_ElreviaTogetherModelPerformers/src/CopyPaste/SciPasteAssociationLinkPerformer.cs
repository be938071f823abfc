/*
 * Restricts moves of association links. A null container is refused, and so is a container whose
 * meta type is namespace. Any other container is accepted only if the base check passes and the
 * link's source element could also move into that container.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelPerformers.Basics;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using BC = Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <include file='Doc/C#/SciPasteAssociationLinkPerformer.cs.xml' path='SciPasteAssociationLinkPerformerExplain/SciPasteAssociationLinkPerformer/Class[@name="SciPasteAssociationLinkPerformer"]/ClassExplain/*'/>
	public class SciPasteAssociationLinkPerformer : SciPasteLinkPerformer
	{
		/// <include file='Doc/C#/SciPasteAssociationLinkPerformer.cs.xml' path='SciPasteAssociationLinkPerformerExplain/SciPasteAssociationLinkPerformer/Method[@name="CanMove(Element,Entity,Entity)"]/MethodExplain/*'/>
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool result = false;
			if (container == null)
			{
				return false;
			}
			MetaInfo containerMetaInfo = ModelAccess.getInstance().getMetaInfo(container);
			// Namespaces are excluded before the base check, whatever that check would say.
			if (containerMetaInfo.TheMetaType == "mt:Namespace")
			{
				return false;
			}

			if (base.CanMove(element, container, template))
			{
				// A reference is resolved to its entity first; the cast to Link then relies on the
				// pasted element being a link.
				Entity selectedEntity = element is Reference ? ((Reference)element).getEntity() : element as Entity;
				if (ModelAccess.getInstance().getCopyHelper().CanMoveTo(((Link)selectedEntity).Source, container, template))
				{
					result = true;
				}
			}
			return result;
		}
	}
}
