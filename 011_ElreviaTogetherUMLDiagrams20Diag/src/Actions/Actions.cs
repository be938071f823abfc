/*
 * Defines the interaction-diagram action identifiers and the menu groups they belong to as string
 * constants, so every place that uses an action refers to it through one constant. Each creation
 * action except interaction and message has a plain form and a toolbox form, and the toolbox value
 * ends in _toolbox. Action values are single dollar-prefixed words, while group values use a
 * dotted $group.interaction path.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
  /// <summary>
  /// The struct holds only constants and no instance state. Constants are compiled into each caller
  /// as literals, so a changed value reaches other assemblies only once they are rebuilt.
  /// </summary>
  public struct InteractionDiagram20Action
  {
    public const string CREATE_INTERACTION = "$create_interaction_on_diagram";
    public const string CREATE_LIFELINE = "$create_lifeline";
    public const string CREATE_LIFELINE_FROM_TOOLBOX = "$create_lifeline_toolbox";
    public const string CREATE_EXECUTION_OCCURENCE = "$create_execution_occurence";
    public const string CREATE_EXECUTION_OCCURENCE_FROM_TOOLBOX = "$create_execution_occurence_toolbox";
    public const string CREATE_COMBINED_FRAGMENT = "$create_combined_fragment";
    public const string CREATE_COMBINED_FRAGMENT_FROM_TOOLBOX = "$create_combined_fragment_toolbox";
    public const string CREATE_INTERACTION_OPERAND = "$create_interaction_operand";
    public const string CREATE_INTERACTION_OPERAND_FROM_TOOLBOX = "$create_interaction_operand_toolbox";
    public const string CREATE_STATE_INVARIANT = "$create_state_invariant";
    public const string CREATE_STATE_INVARIANT_FROM_TOOLBOX = "$create_state_invariant_toolbox";
    public const string CREATE_ACTION_EXECUTION_SPECIFICATION = "$create_action_execution_specification";
    public const string CREATE_ACTION_EXECUTION_SPECIFICATION_FROM_TOOLBOX = "$create_action_execution_specification_toolbox";
    public const string CREATE_MESSAGE = "$create_message";
    public const string CREATE_INTERACTION_OCCURENCE = "$create_interaction_occurence";
    public const string CREATE_INTERACTION_OCCURENCE_FROM_TOOLBOX = "$create_interaction_occurence_toolbox";
    public const string TIE_FRAME = "$tie_frame";
    public const string OPEN_INTERACTION_WITH_SEQUENCE_DIAGRAM = "$open_interaction_with_sequence_diagram";
    public const string OPEN_INTERACTION_WITH_COMMUNICATION_DIAGRAM = "$open_interaction_with_communication_diagram_toolbox";
    public const string PASTE_WITH_ANCHOR = "$paste_with_anchor";
    
    /// <summary>
    /// This block acts on lifelines and messages that already exist. It can select a lifeline's
    /// part, type or decomposition on the diagram or in the model view, choose an existing part,
    /// class or operation, or add a new one, with constructors added through an action of their
    /// own.
    /// </summary>
    public const string SELECT_LIFELINE_PART_ON_DIAGRAM = "$select_lifeline_part_on_diagram";
    public const string SELECT_LIFELINE_PART_IN_MODEL_VIEW = "$select_lifeline_part_in_model_view";
    public const string SELECT_LIFELINE_TYPE_ON_DIAGRAM = "$select_lifeline_type_on_diagram";
    public const string SELECT_LIFELINE_TYPE_IN_MODEL_VIEW = "$select_lifeline_type_in_model_view";
    public const string SELECT_LIFELINE_DECOMPOSITION_ON_DIAGRAM = "$select_lifeline_decomposition_on_diagram";
    public const string SELECT_LIFELINE_DECOMPOSITION_IN_MODEL_VIEW = "$select_lifeline_decomposition_in_model_view";
    public const string CHOOSE_LIFELINE_PART = "$choose_lifeline_part";
    public const string CHOOSE_LIFELINE_CLASS = "$choose_lifeline_class";
    public const string CHOOSE_MESSAGE_OPERATION = "$choose_message_operation";
    public const string ADD_LIFELINE_PART = "$add_lifeline_part";
    public const string ADD_LIFELINE_CLASS = "$add_lifeline_class";
    public const string ADD_MESSAGE_OPERATION = "$add_message_operation";
    public const string ADD_MESSAGE_CONSTRUCTOR = "$add_message_constructor";
  }

  /// <summary>
  /// Group identifiers follow $group.interaction.&lt;name&gt;. The open_with, select and choose
  /// groups match the action prefixes above by name only, because nothing in these structs links an
  /// action to its group.
  /// </summary>
  public struct InteractionDiagram20ActionGroups
  {
    public const string INTERACTION_OPEN_WITH                = "$group.interaction.open_with";
    public const string INTERACTION_SELECT                   = "$group.interaction.select";
    public const string INTERACTION_CHOOSE                   = "$group.interaction.choose";
    public const string INTERACTION_ADD1_IN_ADD              = "$group.interaction.add1_in_add";
    public const string INTERACTION_ADD2_IN_ADD              = "$group.interaction.add2_in_add";
  }
}
