/*
 * Declares a predicate type that takes one Element and returns a bool.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors
{
    public delegate bool ValidateElement(Element element);
}
