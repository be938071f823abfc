/*
 * Link metadata for Dependency20, built with the one-argument base form that takes only the type
 * string.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class DependencyLink20Data : LinkMetaData
    {
        public DependencyLink20Data() : base("Dependency20")
        {
        }
    }
}
