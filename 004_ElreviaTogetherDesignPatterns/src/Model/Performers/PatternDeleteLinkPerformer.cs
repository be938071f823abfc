/*
 * Deletes a pattern link and then clears the "PatternParticipants" cache on the link's source, but
 * only if the deletion succeeded.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
  public class PatternDeleteLinkPerformer : DMDeletePerformer
  {
    #region Overrides

    protected override bool Delete(Entity entity)
    {

      Entity sourceElement = null;
      if (entity is Link)
      {
        // The source is read before base.Delete runs, while the link still exists. Non-link
        // entities leave it null, so no cache is cleared.
        sourceElement = ((Link)entity).Source as Entity;
      }

      bool deleted = base.Delete(entity);

      if (deleted && sourceElement != null)
      {
        PropertyCache cache = sourceElement as PropertyCache;

        if (cache != null)
        {
          cache.ClearPropertyCache("PatternParticipants", true);
        }
      }
      return deleted;
    }

    #endregion
  }
}
