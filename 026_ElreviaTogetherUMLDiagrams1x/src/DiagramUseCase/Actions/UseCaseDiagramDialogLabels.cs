/*
 * Holds internal dialog label identifiers, each prefixed 'label_create_', for actors, use cases,
 * system boundaries, extension points and the use-case diagram.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct UseCaseDiagramDialogLabels
    {
        public const string CREATE_ACTOR = "label_create_actor";
        public const string CREATE_USECASE = "label_create_usecase";
        public const string CREATE_SYSTEM_BOUNDARY = "label_create_system_boundary";
        public const string CREATE_EXTENSION_POINT = "label_create_extension_point";
        public const string CREATE_USECASE_DIAGRAM = "label_create_usecase_diagram";
    }
}
