/*
 * Only In and Out are distinct; Variable and TSPK_NoSource both equal In.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal enum TempletStatementPropertyKind
    {
        In,
        Out,
        Variable = In, TSPK_NoSource = In
    }
}
