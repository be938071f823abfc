namespace Elrevia.SCI
{

    /// <summary>
    /// A SciProject Change Object.
    /// </summary>
    public interface SciProjectChange
    {
        // Kind of changesin project
        SciChangeKind Kind { get; }

        // Project 
        SciProject Project { get; }

        // return delta object. can be used to enumerate added/removed elements.
        SciDelta Delta { get; }
    }

}
