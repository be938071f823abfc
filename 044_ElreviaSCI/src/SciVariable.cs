namespace Elrevia.SCI
{

    /// <summary>
    /// A SciVariable Object.
    /// </summary>
    public interface SciVariable : SciElement, SciObject
    {
        /// <summary>
        /// Gets or sets the type of a variable
        /// </summary>
        SciType Type { get; set; }

        /// <summary>
        /// Check this before assigning Type.
        /// </summary>
        bool CanSetType(SciType type);

        /// <summary>
        /// Gets or sets the initial value of the variable
        /// </summary>
        SciExpression InitialValue { get; set; }

        /// <summary>
        /// Check this before assigning InitialValue; a null value stands for a variable with no
        /// initializer.
        /// </summary>
        bool CanSetInitialValue(SciExpression expression);
    }

}
