/*
 * Holds internal small image names for use-case creation actions; element and link images start
 * with 'tb_' and end in 16, while the diagram image lacks the prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Actions

{
    struct UseCaseDiagramSmallImages
    {
        public const string CREATE_ACTOR = "tb_actor16";
        public const string CREATE_USECASE = "tb_usecase16";
        public const string CREATE_SYSTEM_BOUNDARY = "tb_system_boundary16";
        public const string CREATE_EXTENSION_POINT = "tb_extension_point16";
        public const string CREATE_USECASE_DIAGRAM = "usecase_diagram16";
        public const string CREATE_GENERALIZATION_LINK = "tb_generalization_link16";
        public const string CREATE_COMMUNICATES_LINK = "tb_communicates_link16";
        /// <summary>
        /// Extend and include images use the plural 'extends' and 'includes' in their values.
        /// </summary>
        public const string CREATE_EXTEND_LINK = "tb_extends_link16";
        public const string CREATE_INCLUDE_LINK = "tb_includes_link16";
    }
}
