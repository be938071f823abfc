/*
 * Names the internal stereotype editors for use cases and actors under the '$editor.' prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties
{
    struct UseCaseDiagramPropertyEditors
    {
        public const string USECASE_STEREOTYPE = "$editor.usecase.stereotype";
        public const string ACTOR_STEREOTYPE = "$editor.actor.stereotype";
    }
}
