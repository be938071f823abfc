namespace Elrevia.SCI
{
    /// <summary>
    /// A statement in a class that maps an interface method onto a method of the class; it
    /// references the method it maps to.
    /// </summary>
    public interface SciExplicitImplStatement : SciMember, SciReference
    {
    }
}
