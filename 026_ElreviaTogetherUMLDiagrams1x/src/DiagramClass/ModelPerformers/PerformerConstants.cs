/*
 * Holds one public string constant whose value repeats its own name in lower case.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers
{
    public struct PerformerConstants
    {
        public const string DONT_CREATE_VALUE_SPECIFICATION_AUTOMATICALLY = "dont_create_value_specification_automatically";
    }
}
