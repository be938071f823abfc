/*
 * Link metadata for Generalization20, using the four-argument base form like the association
 * record but adding no outgoing or self links.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.ModelPerformers
{
    class GeneralizationLink20Data : LinkMetaData
    {
        public GeneralizationLink20Data() : base("mf:GeneralizationLink", "mt:design:GeneralizationLink",
            "Generalization20", "Generalization20")
        {
        }
    }
}
