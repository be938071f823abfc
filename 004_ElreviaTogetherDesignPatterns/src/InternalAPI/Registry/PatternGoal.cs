/*
 * USER is an alias of Design, so both equal one.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
    public enum PatternGoal
    {
        SourceCode,
        Design,
        USER = Design
    }
}
