/*
 * A named statement property with raw value text, its In or Out kind, and an operation.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITempletStatementProperty
    {
        string Name { get; }
        string Value { get; }
        
        TempletStatementPropertyKind Kind { get; }
        
        ITempletOperation Operation { get; }
    }
}
