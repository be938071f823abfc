/*
 * Lets cached objects expose the name that QualifiedObjectCache keys them by, and lets them be
 * marked deleted.
 */
namespace Elrevia.SCI.Impl.MSIL
{
    interface SciQualified
    {
        string QualifiedName { get; }
        void MarkDeleted();
    }
}
