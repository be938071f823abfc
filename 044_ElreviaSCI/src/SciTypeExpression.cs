namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTypeExpression Object: an expression that names a type.
    /// </summary>
    public interface SciTypeExpression : SciReferenceExpression, SciType
    {
    }

}
