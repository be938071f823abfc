/*
 * Holds the property identifier for a communication diagram's interaction.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Properties
{
  public struct CommunicationDiagramPropertiesIDs
  {
    public const string INTERACTION = "$property.interaction20.communicationDiagram.interaction";
  }
}
