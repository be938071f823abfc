/*
 * Type names used in templet text for the string and element variable types.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletVariableTypeName
    {
        internal const string TYPE_STRING      = "string";
		internal const string TYPE_ELEMENT     = "element";
    }
}
