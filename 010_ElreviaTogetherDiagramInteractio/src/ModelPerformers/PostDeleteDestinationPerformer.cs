/*
 * After an entity is deleted, clears the whole property cache of each live element that
 * DependencyCache lists under the entity's id, then drops that id from the cache.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    class PostDeleteDestinationPerformer : BasicPostDeletePerformer
    {
        protected override void PostDelete(Entity entity)
        {
			int id = entity.getUniqueName().getID();
			IIdEnumerator en = DependencyCache.Instance.Get(id);
			while (en.MoveNext())
			{
				Element elem = ModelAccess.getInstance().findElement(en.CurrentId);
				if (elem != null && !elem.isDeleted())
				{
					((PropertyCache)elem).ClearPropertyCache(null,true);
				}
			}
			
			// Removed only after the loop has read all dependent ids.
			DependencyCache.Instance.Remove(id);
        }
    }
}
