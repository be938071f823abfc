/*
 * Names use-case properties, mostly under '$property.usecase.'; the actor and system-boundary
 * stereotypes and the extend-link condition each use their own prefix.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties
{
    struct UseCaseDiagramProperties
    {
        /// <summary>
        /// PRECONDITION and POSTCONDITION here differ in value from ClassDiagramProperties'
        /// '$property.precondition' and '$property.postcondition', so the two pairs are not
        /// interchangeable.
        /// </summary>
        public const string PRECONDITION    = "$property.usecase.precondition";
        public const string POSTCONDITION   = "$property.usecase.postcondition";
        public const string RANK            = "$property.usecase.rank";
        public const string NORMALFLOW      = "$property.usecase.normalflow";
        public const string ALTERNATEFLOW   = "$property.usecase.alternateflow";
        public const string ABSTRACT        = "$property.usecase.abstract";
        public const string USECASE_STEREOTYPE = "$property.usecase.stereotype";
        public const string ACTOR_STEREOTYPE = "$property.actor.stereotype";
        public const string BOUNDARY_STEREOTYPE = "$property.systemboundary.stereotype";
        public const string CONDITION = "$property.extendlink.condition";
    }
}
