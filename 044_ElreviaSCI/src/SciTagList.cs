using System.Collections;
namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTagList Object.
    /// </summary>
    public interface SciTagList : SciContainer
    {
        /// <summary>
        /// The raw text the tag list was built from.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets SciTag objects.
        /// </summary>
        /// <returns>
        /// A collection of SciTag objects.
        /// </returns>
        IEnumerable Tags();

        /// <summary>
        /// Gets SciTag objects by name.
        /// </summary>
        /// <returns>
        /// A collection of SciTag objects whose name matches the name parameter.
        /// </returns>
        IEnumerable Tags(string name);

        /// <summary>
        /// Gets tag by name. 
        /// </summary>
        /// <returns>
        ///  A tag whose name matched to the one in the params.
        /// </returns>
        SciTag GetTag(string name);

        /// <summary>
        /// Gets the value of a tag by name. 
        /// </summary>
        /// <returns>
        /// The value of the found SciTag object with a matching name.
        /// </returns>
        string GetTagValue(string name);

        /// <summary>
        /// Sets the value of a tag by name. 
        /// </summary>
        void SetTagValue(string name, string value);
        // Can the value be set
        bool CanSetTagValue(string name, string value);
    }
}
