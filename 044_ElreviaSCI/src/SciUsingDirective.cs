namespace Elrevia.SCI
{

    /// <summary>
    /// A SciUsingDirective Object.
    /// </summary>
    public interface SciUsingDirective : SciDirective, SciObject
    {
        // @deprecated
        string NamespaceName { get; set; }

        /// <summary>
        /// Check this before assigning NamespaceName.
        /// </summary>
        bool CanSetNamespaceName(string newNamespaceName);

        // @deprecated
        SciReference GetReference();
    }

}
