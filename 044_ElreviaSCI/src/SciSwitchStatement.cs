namespace Elrevia.SCI
{

    /// <summary>
    /// A SciSwitchStatement Object.
    /// </summary>
    public interface SciSwitchStatement : SciCompoundStatement, SciStatement, SciObject
    {
        /// <summary>
        /// The expression being switched on, while the case statements come from the compound
        /// statement base.
        /// </summary>
        SciExpression Expression { get; }
    }

}
