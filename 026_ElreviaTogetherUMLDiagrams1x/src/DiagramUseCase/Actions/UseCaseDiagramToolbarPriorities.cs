/*
 * Orders use-case toolbar entries by integer priority: actor 10 and use case 15, then links from
 * 35 to 50, with the system boundary last at 55.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct UseCaseDiagramToolbarPriorities
    {
        public const int CREATE_ACTOR = 10;
        public const int CREATE_USECASE = 15;
        public const int CREATE_COMMUNICATES_LINK = 35;
        public const int CREATE_EXTEND_LINK = 40;
        public const int CREATE_INCLUDE_LINK = 45;
        public const int CREATE_GENERALIZATION_LINK = 50;
        public const int CREATE_SYSTEM_BOUNDARY = 55;
    }
}
