namespace Elrevia.SCI
{

    /// <summary>
    /// A SciField Object: a member variable of a class.
    /// </summary>
    public interface SciField : SciMember, SciVariable
    {
    }

}
