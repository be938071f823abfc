namespace Elrevia.SCI
{

    /// <summary>
    /// A SciReferenceExpression Object: an expression that names an element.
    /// </summary>
    public interface SciReferenceExpression : SciExpression, SciReference
    {
    }

}
