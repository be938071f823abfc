namespace Elrevia.SCI
{

    /// <summary>
    /// A SciThrowStatement Object.
    /// </summary>
    public interface SciThrowStatement : SciStatement, SciObject
    {
        /// <summary>
        /// The expression thrown by the statement.
        /// </summary>
        SciExpression Expression { get; }
    }
}
