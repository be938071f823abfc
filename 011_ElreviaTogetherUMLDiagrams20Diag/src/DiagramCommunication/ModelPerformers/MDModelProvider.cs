/*
 * Model extension provider that only registers the communication diagram metadata; DiagramModule
 * loads it during preload.
 */
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.ModelPerformers
{
    internal class MDModelProvider
        : ModelExtensionProvider
    {
        public MDModelProvider(string group)
            : base(group)
        {
            this.addMetaData(new DiagramCommunication20Data());
        }
    }
}
