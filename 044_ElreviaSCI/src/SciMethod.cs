namespace Elrevia.SCI
{

    /// <summary>
    /// A SciMethod Object: a member function of a class.
    /// </summary>
    public interface SciMethod : SciMember, SciFunction, SciRoutine
    {
    }

}
