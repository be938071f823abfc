/*
 * Operation roles, each tied to a statement action and one side of it, such as create input or
 * foreach current.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal enum TempletOperationType
    {
        CreateInput,
        CreateOutput,
        CallInput,
        CallOutput,
        LetSource,
        LetDestination,
        ForeachEnumeration,
        ForeachCurrent,
        IfdefValue
    }
}
