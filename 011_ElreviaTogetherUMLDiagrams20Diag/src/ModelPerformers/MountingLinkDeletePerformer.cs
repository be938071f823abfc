/*
 * Deletes a mounting link by deleting its Source entity. It reports failure only when that entity
 * exists, is not yet deleted and refuses deletion.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers {  
	public class MountingLinkDeletePerformer : DMDeletePerformer
	{

		protected override bool Delete(Entity mountingLink)
		{
			// A Source that is not an Entity yields null and is treated as already deleted.
			Entity st = mountingLink.Source as Entity;
			if(st != null && !st.isDeleted())
			{
				if(st.canDelete())
				{
					st.delete();
					return true;
				}
				else
					return false;
			}
			else
				return true; // the state is already deleted..
		}
	}
}
