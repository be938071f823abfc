namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTypeCastExpression Object.
    /// </summary>
    public interface SciTypeCastExpression : SciExpression, SciObject
    {
        /// <summary>
        /// The type the expression is cast to.
        /// </summary>
        SciTypeExpression CastTo { get; }

        /// <summary>
        /// The expression to cast.
        /// </summary>
        SciExpression CastWhat { get; }
    }

}
