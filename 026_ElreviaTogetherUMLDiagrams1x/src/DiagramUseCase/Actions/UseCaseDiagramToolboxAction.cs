/*
 * Identifies use-case toolbox actions. Actor and use-case values use the prefix
 * '$diagram.usecase.tbx.', while boundary and link values use '$diagram.tbx.usecase.', so a search
 * on one prefix finds only part of the set.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    public struct UseCaseDiagramToolboxAction
    {
        public const string CREATE_ACTOR = "$diagram.usecase.tbx.create_actor";
        public const string CREATE_USECASE = "$diagram.usecase.tbx.create_usecase";
        public const string CREATE_SYSTEM_BOUNDARY = "$diagram.tbx.usecase.create_system_boundary";
        public const string CREATE_GENERALIZATION_LINK = "$diagram.tbx.usecase.create_generalization_link";
        public const string CREATE_COMMUNICATES_LINK = "$diagram.tbx.usecase.create_communicates_link";
        public const string CREATE_EXTEND_LINK = "$diagram.tbx.usecase.create_extends_link";
        public const string CREATE_INCLUDE_LINK = "$diagram.tbx.usecase.create_includes_link";
    }
}
