/*
 * The three kinds of pattern: code template, design template and code pattern.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public enum PatternType
    {
        CodeTemplate,
        DesignTemplate,
        CodePattern
    }
}
