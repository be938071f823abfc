namespace Elrevia.SCI
{
    using System.Collections;

    /// <summary>
    /// Holds the constraints of every template parameter; a parameter with no entry here has no
    /// constraint.
    /// </summary>
    public interface SciTemplateParameterConstraintsList : SciContainer
    {
        // constaints contain inside presence of constaints is used on spectification of methods, classes.
        // if there is no constraint for that parameter, this parameter is left unchanged.
        IEnumerable Constraints { get; }

        /// <summary>
        /// The constraint clause as source text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Check this before assigning Text.
        /// </summary>
        bool CanSetText(string value);
    }
}
