/*
 * Runs after a member's property is set. If the member's association link leads to an Entity and a
 * model link can be found for the member, that link's participants are set again to the changed
 * element and that destination.
 */
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelPerformers.Properties {
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
  public class PostMemberTypePropertyPerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicPostPropertyPerformer {

    /// <summary>
    /// entity is null when the element is not an Entity, and it is still passed to setParticipants.
    /// A link entity that is not a Link makes the cast throw InvalidCastException. Only
    /// VetoException is caught and ignored; any other exception propagates.
    /// </summary>
    protected override void PostSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string newValue, string oldValue) {
      Entity entity = element as Entity;
      SciMember myMember = SciHelper.FindSciElement(element) as SciMember;
      if (myMember != null) {
        Element associationEnd = Elrevia.Together.ModelPerformers.Basics.SciUtils.GetAssociationLinkDestination(myMember);
        Entity linkableOwner = associationEnd as Entity;
        if (linkableOwner != null) {
          //find the corresponding link class
          Entity linkClass = SciHelper.FindModelLink(myMember) as Entity;
          if (linkClass != null) {
            try {
              // Try to set the participants for the link class again.
              ((Link)linkClass).setParticipants(entity, linkableOwner);
            }
            catch (Elrevia.Together.OpenAPI3.Model.Elements.VetoException) {
              // If it doesn't work.
            }
          }
        }
      }
    }

  }
}
