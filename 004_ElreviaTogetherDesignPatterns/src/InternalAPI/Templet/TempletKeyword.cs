/*
 * Reserved words: Result, In and Current name special values, while equal and notequal name
 * comparisons.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal static class TempletKeyword
    {
        internal const string RESULT  = "Result";
        internal const string IN      = "In";
        internal const string CURRENT = "Current";
        
        internal const string EQUAL    = "equal";
        internal const string NOT_EQUAL= "notequal";
    }
}
