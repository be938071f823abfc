using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;


namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{

	public class InteractionDeletePerformer : DMDeletePerformer
	{
		/// <summary>
		/// Deletes Interaction
		/// Before deletes, try to find
		/// for "dependency"-references to this Interaction and
		/// links to ReferenceCollection's children
		/// Deletes ths items, then lets Interaction be deleted
		/// </summary>
		override protected bool Delete(Entity interaction)
		{

			// delete link to Interaction and dependencies
			IList refColl = InteractionModelHelper.FindLinkedReferenceCollections(interaction);
			// Links coming from referencing collections are deleted before the Interaction, so
			// none of them point at a removed element.
			foreach (ReferenceCollection interRefsCollection in refColl)
			{
				Entity link = InteractionModelHelper.GetLinkToInteraction(interRefsCollection);
				if (link != null)
				{
					link.delete();
				}
			}
			return base.Delete(interaction);
		}
	}
}

}

}

}
