/*
 * Holds menu image names for four use-case elements, equal to the first four
 * UseCaseDiagramSmallImages values.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct UseCaseDiagramMenuItemImages
    {
        public const string CREATE_ACTOR = "tb_actor16";
        public const string CREATE_USECASE = "tb_usecase16";
        public const string CREATE_SYSTEM_BOUNDARY = "tb_system_boundary16";
        public const string CREATE_EXTENSION_POINT = "tb_extension_point16";
    }
}
