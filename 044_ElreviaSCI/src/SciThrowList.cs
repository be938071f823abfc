namespace Elrevia.SCI
{

    /// <summary>
    /// A SciThrowList Object.
    /// This type of element is attached to SciRoutine object. It  represents list of exceptions (if any) that the routine can throw.
    /// </summary>
    public interface SciThrowList
    {
        /// <summary>
        /// Gives the whole throw list as one piece of text, which is empty when nothing is listed.
        /// </summary>
        string GetText();
    }

}
