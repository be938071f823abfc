/*
 * One reported error: the stage that raised it, the pattern id, and its message, source and detail
 * text.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITempletError
    {
        TempletErrorType From { get; }
        string UPID { get; }
        string Message { get; }
        string Source { get; }
        string Detail { get; }
    }
}
