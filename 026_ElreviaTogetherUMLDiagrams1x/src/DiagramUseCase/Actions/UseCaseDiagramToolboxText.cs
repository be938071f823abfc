/*
 * Holds internal toolbox text identifiers, each prefixed 'tb_text_create_', for actors, use cases,
 * system boundaries and the four link kinds; extend and include values use plural forms.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions
{
    struct UseCaseDiagramToolboxText
    {
        public const string CREATE_ACTOR = "tb_text_create_actor";
        public const string CREATE_USECASE = "tb_text_create_usecase";
        public const string CREATE_SYSTEM_BOUNDARY = "tb_text_create_system_boundary";
        public const string CREATE_GENERALIZATION_LINK = "tb_text_create_generalization_link";
        public const string CREATE_COMMUNICATES_LINK = "tb_text_create_communicates_link";
        public const string CREATE_EXTEND_LINK = "tb_text_create_extends_link";
        public const string CREATE_INCLUDE_LINK = "tb_text_create_includes_link";
    }
}
