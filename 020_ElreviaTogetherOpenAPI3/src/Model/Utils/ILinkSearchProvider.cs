/*
 * Pluggable link search: isApplicable filters by link metaclass string, and findLinks returns
 * entities from a root, steered by three bool flags.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.OpenAPI3.Model.Utils{
public interface ILinkSearchProvider{
 bool isApplicable(string linkMetaclass);
 Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration findLinks(Entity root,string participantUin,bool needOutgoing,bool throughChildren,bool throughParticipants);
}
}
