/*
 * Property performer for pattern links. A link's "$name" is derived from its destination's unique
 * name. Changing "@supplierRole" clears the source's "PatternParticipants" cache.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
  public class PatternLinkPropertyPerformer : DMLinkPropertyPerformer
  {
    #region Overrides

    protected override string GetValue(Element element, string propName)
    {
      Entity entity = element as Entity;
      // Non-entity elements read as an empty string.
      if (entity == null)
      {
        return "";
      }
      string propValue = "";

      switch (propName)
      {
        case "$name":
          // Uses the destination's unique name. If there is no destination, it falls back to the
          // link's own unique name.
          Element destElement = ((Link)entity).Destination;
          if (destElement != null)
          {
            propValue = destElement.getUniqueName().getName();
          }
          else
          {
            propValue = element.getUniqueName().getName();
          }
          break;
        default:
          propValue = base.GetValue(element, propName);
          break;
      }
      return propValue;
    }

    protected override Property SetValue(Element element, string propName, string propValue, Element template)
    {
      Entity entity = element as Entity;

      // Non-entity elements are not written and give null.
      if (entity == null)
      {
        return null;
      }

      Property prop = base.SetValue( element, propName, propValue, template);

      // The cache is cleared after the base write, so that the next participants read sees the new
      // role. Other properties, or a source that is not a PropertyCache, leave the cache
      // untouched.
      if ("@supplierRole".Equals(propName) && ((Link)entity).Source is PropertyCache)
      {
        PropertyCache owner = ((Link)entity).Source as PropertyCache;
        owner.ClearPropertyCache("PatternParticipants", true);
      }

      return prop;
    }

    #endregion

  }
}
