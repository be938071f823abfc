/*
 * Diagram metadata for the communication diagram kind, declaring one outgoing relation of the
 * interaction relation kind to the interaction element kind; MDModelProvider registers it.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.ModelPerformers
{
    internal class DiagramCommunication20Data : DiagramMetaData
    {
        public DiagramCommunication20Data()
            : base(CommunicationDiagramConstants.DIAGRAM_KIND)
        {
            this.addOutgoing(
                CommunicationDiagramConstants.REL_KIND_SD_INTERACTION,
                CommunicationDiagramConstants.II_INTERACTION);
        }
    }
}
