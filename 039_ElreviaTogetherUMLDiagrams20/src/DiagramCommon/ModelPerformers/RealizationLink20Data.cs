/*
 * Link metadata registered under "Implementation20" with the one-argument base form. This type is
 * also listed among ActionProvider's route-link subjects.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class RealizationLink20Data : LinkMetaData
    {
        public RealizationLink20Data() : base("Implementation20")
        {
        }
    }
}
