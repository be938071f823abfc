/*
 * Holds one public string constant, '$browse_model', which lacks the '$property.' prefix used by
 * the property structs.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties
{
    public struct EditorConstants
    {
       public const string BROWSE_MODEL = "$browse_model";
    }
}
