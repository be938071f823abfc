namespace Elrevia.SCI
{

    /// <summary>
    /// A SciUsesDirective Object.
    /// </summary>
    public interface SciUsesDirective : SciDirective, SciReference, SciObject
    {
        /// <summary>
        /// Get the file that the using directive references.
        /// </summary>
        SciFile ReferencedFile { get; }

        /// <summary>
        /// Get the file name of the file that the using directive references.
        /// </summary>
        string ReferencedFileName { get; }

        /// <summary>
        /// The unit name as written in the uses clause.
        /// </summary>
        string UnitName { get; }

        /// <summary>
        /// True when the uses clause comes from the interface section instead of the implementation
        /// section.
        /// </summary>
        bool IsFromInterface { get; }

        /// <summary>
        /// Gets or sets the raw statement text.
        /// </summary>
        string Text { get; set; }
    }

}
