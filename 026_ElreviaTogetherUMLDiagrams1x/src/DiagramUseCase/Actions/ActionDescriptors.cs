/*
 * Holds internal description identifiers for use-case creation actions: actors, use cases, system
 * boundaries, extension points, four link kinds and the diagram.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct ActionDescriptors
    {
        public const string CREATE_ACTOR = "action_description_create_actor";
        public const string CREATE_USECASE = "action_description_create_usecase";
        public const string CREATE_SYSTEM_BOUNDARY = "action_description_create_system_boundary";
        public const string CREATE_EXTENSION_POINT = "action_description_create_extension_point";
        public const string CREATE_GENERALIZATION_LINK = "action_description_create_generalization_link";
        public const string CREATE_COMMUNICATES_LINK = "action_description_create_communicates_link";
        /// <summary>
        /// The extend and include values use the plural 'extends_link' and 'includes_link' while
        /// the constant names are singular, so search by value accordingly.
        /// </summary>
        public const string CREATE_EXTEND_LINK = "action_description_create_extends_link";
        public const string CREATE_INCLUDE_LINK = "action_description_create_includes_link";
        public const string CREATE_USECASE_DIAGRAM = "action_description_create_usecase_diagram";
    }
}
