namespace Elrevia.SCI
{

    /// <summary>
    /// A delegate that processes a single SciReference object.
    /// </summary>
    public delegate void SciReferenceVisitor(SciReference sciReference);
}
