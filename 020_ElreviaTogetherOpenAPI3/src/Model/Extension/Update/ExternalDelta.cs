/*
 * Reports one set of model changes as three string enumerations, for added, changed and deleted
 * elements.
 */
namespace Elrevia.Together.OpenAPI3.Model.Extension.Update{
public interface ExternalDelta{
 Elrevia.Together.OpenAPI3.Model.Enums.StringEnumeration addedElements ();
 Elrevia.Together.OpenAPI3.Model.Enums.StringEnumeration changedElements ();
 Elrevia.Together.OpenAPI3.Model.Enums.StringEnumeration deletedElements ();
}
}
