/*
 * Holds internal large image names ending in 32 for the four use-case elements and the use-case
 * diagram.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions

{
    struct UseCaseDiagramLargeImages
    {
        public const string CREATE_ACTOR = "actor32";
        public const string CREATE_USECASE = "usecase32";
        public const string CREATE_SYSTEM_BOUNDARY = "system_boundary32";
        public const string CREATE_EXTENSION_POINT = "extension_point32";
        public const string CREATE_USECASE_DIAGRAM = "usecase_diagram32";
    }
}
