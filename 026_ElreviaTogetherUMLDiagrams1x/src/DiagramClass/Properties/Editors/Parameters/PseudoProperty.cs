/*
 * Holds one constant whose value starts with two dollar signs, unlike the single-dollar property
 * identifiers.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
    public struct PseudoProperty
    {
       public const string MODIFIERS = "$$modifiers";
    }
}
