namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTag Object.
    /// </summary>
    public interface SciTag : SciObject
    {
        /// <summary>
        /// The name of the tag.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Check this before assigning Name.
        /// </summary>
        bool CanSetName(string name);
        /// <summary>
        /// Gets or sets the current value of the tag item.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Check this before assigning Value.
        /// </summary>
        bool CanSetValue(string value);

        /// <summary>
        /// Gives the tag value in reference form when the tag refers to an element.
        /// </summary>
        SciReference ValueAsReference { get; }

        /// <summary>
        /// Check this before assigning FullText, which holds both the name and the value.
        /// </summary>
        bool CanSetFullText(string value);
        /// <summary>
        /// The full text of the tag. (i.e. NAME: VALUE)
        /// </summary>
        string FullText { get; set; }

        /// <summary>
        /// Marks the tag to be rebuilt after the text it came from has changed.
        /// </summary>
        void invalidate();
    }

}
