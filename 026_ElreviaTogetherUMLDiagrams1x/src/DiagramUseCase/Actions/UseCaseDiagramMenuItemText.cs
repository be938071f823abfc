/*
 * Holds internal menu text identifiers, prefixed 'text_create_', for actors, use cases, system
 * boundaries and extension points.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct UseCaseDiagramMenuItemText
    {
        public const string CREATE_ACTOR = "text_create_actor";
        public const string CREATE_USECASE = "text_create_usecase";
        public const string CREATE_SYSTEM_BOUNDARY = "text_create_system_boundary";
        public const string CREATE_EXTENSION_POINT = "text_create_extension_point";
    }
}
