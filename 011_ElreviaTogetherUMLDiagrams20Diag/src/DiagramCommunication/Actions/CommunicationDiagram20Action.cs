/*
 * Defines communication-diagram action identifiers as string constants. Each value starts with
 * $communication., so it differs from the interaction-diagram action of the same member name.
 * Lifeline creation is the only action with a toolbox variant.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Actions
{
  public struct CommunicationDiagram20Action
  {

    public const string CREATE_LIFELINE                      = "$communication.create_lifeline";
    public const string CREATE_LIFELINE_FROM_TOOLBOX         = "$communication.create_lifeline_toolbox";
    public const string CREATE_COMBINED_FRAGMENT             = "$communication.create_combined_fragment";
    public const string CREATE_STATE_INVARIANT               = "$communication.create_state_invariant";
    public const string CREATE_ACTION_EXECUTION_SPECIFICATION = "$communication.create_action_execution_specification";
    public const string CREATE_MESSAGE                        = "$communication.create_message";
    public const string CREATE_INTERACTION_OCCURENCE          = "$communication.create_interaction_occurence";
  }
}
