/*
 * Property performer for pattern nodes. Reading "PatternParticipants" builds the value with
 * ParticipantsUtil and also renames each "Pattern Link" child to its destination's "$name". Every
 * other property is read by the base performer.
 */
using System;

using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
  
	public class PatternPropertyPerformer : PropertiesPerformer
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
        case "PatternParticipants":
          // The participant text is computed before the child links are renamed below.
          propValue = ParticipantsUtil.getParticipants(entity);
          
          EntityEnumeration childs = entity.childEntities();
          while (childs.hasMoreElements())
          {
            Entity child = childs.next();
            // Only children whose "$metaclass" is "Pattern Link" are renamed. Links without a
            // destination, or that are not a PropertyCache, are skipped.
            if ("Pattern Link".Equals(child.getPropertyValue("$metaclass")))
            {
              Entity designElement = ((Link)child).Destination as Entity;
              if (designElement != null)
              {
                PropertyCache propertyCache = child as PropertyCache;
                if (propertyCache != null)
                {
                  // The cached "$name" is cleared before the new name is written.
                  propertyCache.ClearPropertyCache("$name", true);

                  // A VetoException on the rename is swallowed, so a refused rename neither stops
                  // the loop nor fails the participants read.
                  try
                  {
                    ((PropertyMap)child).setPropertyValue("$name",
                      ((PropertyMap)designElement).getPropertyValue("$name"));
                  }
                  catch(VetoException)
                  {

                  }
                }
              }
            }
          }
          break;
        default:
          propValue = base.GetValue(element, propName);
          break;
      }
      return propValue;
    }

    #endregion

  }
}
