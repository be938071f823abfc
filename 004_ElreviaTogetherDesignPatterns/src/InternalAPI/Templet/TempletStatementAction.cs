/*
 * The nine statement actions; TempletActionName holds the matching keyword for each one.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal enum TempletStatementAction
    {
        Let,
        Foreach,
        Endforeach,
        Ifdef,
        Endifdef,
        Create,
        Modify,
        CreateDeepSource,
        Call
    }
}
