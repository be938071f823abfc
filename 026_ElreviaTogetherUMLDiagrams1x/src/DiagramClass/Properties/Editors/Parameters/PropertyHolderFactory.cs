/*
 * Declares a factory that builds a ParameterPropertyHolder for a given model Entity.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
    public interface PropertyHolderFactory
    {
        ParameterPropertyHolder newParameterPropertyHolder(Entity e);
    }
}
