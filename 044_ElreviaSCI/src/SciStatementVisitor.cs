namespace Elrevia.SCI
{

    /// <summary>
    /// A delegate that processes a single SciStatement object.
    /// </summary>
    public delegate void SciStatementVisitor(SciStatement sciStatement);
}
