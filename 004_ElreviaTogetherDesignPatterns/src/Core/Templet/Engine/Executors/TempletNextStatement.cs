/*
 * Three results, Next, End and Continue, that name which statement should run next.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal enum TempletNextStatement
    {
        Next,
        End,
        Continue
    }
}
