/*
 * Deletes a collaboration link. Unless the link's delete category is NO_MESSAGES, it also deletes
 * every message collected between the link's parent object and its destination. Both endpoints are
 * read before the base deletion runs. Each cascaded message is tagged NO_COLLABORATION, and the
 * base result is returned.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class CollaborationLinkDeletePerformer : DMDeletePerformer
	{
		protected override bool Delete(Entity collabLink)
		{
			if(collabLink == null || collabLink.isDeleted())
				return true;
			
			Entity updateRootSource = collabLink.getParent();
			Entity updateRootDest = collabLink.Destination as Entity;
			
			bool isDeleted = base.Delete(collabLink);
			
			bool isDependentDeletion =
				InteractionModelUtil.CheckDeleteCategory(collabLink, InteractionDeleteCategory.NO_MESSAGES) == false;
			
			// the messages of my objects and messages of parents can be deleted
			if(isDependentDeletion)
			{								
				Entity updateParent = null;
				// updateParent is filled through ref by the collector but is not read afterwards.
				IList betweenMessages = InteractionModelUtil.CollectMessagesToObject(updateRootSource, updateRootDest, ref updateParent);
					
				for(int i = 0; i < betweenMessages.Count; i++)
				{
					Entity message = betweenMessages[i] as Entity;
					// Messages already deleted earlier in the cascade are skipped rather than
					// deleted twice.
					if(((Element) message).isDeleted() == false)
					{
						((Element) message).setObjectPropertyValue("DeleteCategory", InteractionDeleteCategory.NO_COLLABORATION);
						((Element) message).delete();
					}
				}
			}
			
			return isDeleted;
		}
	}
}
