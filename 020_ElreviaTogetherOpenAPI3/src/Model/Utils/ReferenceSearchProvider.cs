/*
 * Pluggable reference search: isApplicable tests an origin entity, and findReferences returns that
 * entity's references.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.OpenAPI3.Model.Utils{
public interface ReferenceSearchProvider{
 bool isApplicable (Entity origin);
 Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration findReferences(Entity origin);
}
}
