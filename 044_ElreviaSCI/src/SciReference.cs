using System;

namespace Elrevia.SCI
{
    /// <summary>
    /// A SciReference Object.
    /// </summary>
    public interface SciReference : SciObject
    {
        /// <summary>
        /// Gets or sets the element this reference refers to
        /// </summary>
        SciElement ReferencedElement { get; set; }

        /// <summary>
        /// Check this before setting ReferencedElement so the setter is not handed an element it
        /// refuses.
        /// </summary>
        bool CanSetReferencedElement(SciElement element);

        /// <summary>
        /// When the referenced element is unknown, the reference contains the reference
        /// text such as used in the initializer expression referring to the element.
        /// </summary>
        string ReferenceText { get; set; }

        /// <summary>
        /// Check this before setting ReferenceText, which holds the text only while the referenced
        /// element is unknown.
        /// </summary>
        bool CanSetReferenceText(string text);

        /// <summary>
        /// Returns the object (reference or container) that contains (owns) the reference.
        /// </summary>
        SciObject Owner { get; }

    }

}
