/*
 * Holds one editor identifier, for associates, with no element kind in its value.
 */
namespace Elrevia.Together.DiagramClass.Properties
{
    internal struct PropertyEditors
    {
        public const string ASSOCIATES_EDITOR = "$editor.associates";
    }
}
