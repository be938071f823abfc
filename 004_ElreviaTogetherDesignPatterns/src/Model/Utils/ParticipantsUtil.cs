/*
 * Reads design pattern participants from a pattern element. Each child whose $registrationClass is
 * DesignPatternLink links a role in @supplierRole to a destination element. The methods walk the
 * children in enumeration order and return all role and participant pairs as text, the qualified
 * names for one role, or the destination elements for one role.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DesignPatterns.Model.Utils {

  public class ParticipantsUtil {
    
    /// <summary>
    /// Collects the list of participants from the pattern link children elements.
    /// Only takes DesignPatternLinks
    /// </summary>
    /// <param name="entity">pattern element</param>
    /// <returns>string representation of list roles and participants</returns>
    public static string getParticipants(Entity entity) {
      StringBuilder sb = new StringBuilder();
      EntityEnumeration e = entity.childEntities();
      while (e.hasMoreElements()) {
        Entity child = e.next();
        // Only DesignPatternLink children count, and each one is cast to Link, so such a child
        // must be a Link.
        if ("DesignPatternLink".Equals(child.getPropertyValue("$registrationClass"))) {
          if (sb.Length > 0)
            sb.Append("\r\n");
          // Each entry is "role: name" on its own line, with the role text passed through
          // StringUtils.removeLeadingUnderscore. A link without a destination still writes "role:
          // ".
          sb.Append(StringUtils.removeLeadingUnderscore(child.getPropertyValue("@supplierRole")));
          sb.Append(':');
          sb.Append(' ');
          Element destination = ((Link)child).Destination;
          if(destination != null)
            sb.Append(destination.getPropertyValue("$name"));
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Collects the list of participants from the pattern link children elements.
    /// Only takes DesignPatternLinks
    /// </summary>
    /// <param name="entity">pattern element</param>
    /// <returns>string representation of list roles and participants</returns>
    public static string getParticipants(Entity entity, string role) {
      StringBuilder sb = new StringBuilder();
      EntityEnumeration e = entity.childEntities();
      while (e.hasMoreElements()) {
        Entity child = e.next();
        if ("DesignPatternLink".Equals(child.getPropertyValue("$registrationClass")) &&
          role.Equals(child.getPropertyValue("@supplierRole"))) {
          if (sb.Length > 0)
            sb.Append(",");
          Element destination = ((Link)child).Destination;
          if (destination != null) {
            string nspace = destination.getPropertyValue("$Namespace");
            // A name is qualified with $Namespace when that is non-empty, as in "Shapes.Circle",
            // and entries are joined by "," with no space.
            if(nspace != null && nspace.Length > 0) {
              sb.Append(nspace);
              sb.Append('.');
            }
            sb.Append(destination.getPropertyValue("$name"));
          }
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns the destination elements of the links with the given role, in child order, skipping
    /// links that have no destination.
    /// </summary>
    public static Entity[] getParticipantsEntities(Entity entity, string role) {
      ArrayList list = new ArrayList();
      EntityEnumeration e = entity.childEntities();
      while (e.hasMoreElements()) {
        Entity child = e.next();
        if ("DesignPatternLink".Equals(child.getPropertyValue("$registrationClass")) &&
          role.Equals(child.getPropertyValue("@supplierRole"))) {
          Element destination = ((Link)child).Destination;
          if (destination != null) {
            list.Add(destination);
          }
        }
      }
      Entity[] ret = new Entity[list.Count];
      list.CopyTo(ret, 0);
      return ret;
    }

  }

}
