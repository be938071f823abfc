namespace Elrevia.SCI
{

    /// <summary>
    /// A SciReturnStatement Object.
    /// </summary>
    public interface SciReturnStatement : SciStatement, SciObject
    {
        /// <summary>
        /// The expression to return.
        /// </summary>
        SciExpression ReturnExpression { get; }
    }

}
