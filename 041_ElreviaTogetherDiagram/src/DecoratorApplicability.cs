namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Three-level answer from IDElementDecorator.isApplicable.
    /// </summary>
    public enum DecoratorApplicability
    {
        /// <summary> Not applicable for decorator.</summary>
        No = 0,

        /// <summary> May be applicable for decorator.</summary>
        Maybe = 1,

        /// <summary> Applicable for decorator.</summary>
        Yes = 2
    }
}
