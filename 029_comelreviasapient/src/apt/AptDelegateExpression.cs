
/*
 * Delegate expression pointing at the method it refers to.
 */
namespace com.elrevia.sapient.apt
{
public interface AptDelegateExpression : AptExpression, AptObject
{
  AptMethod ReferencedMethod { get; }
}
}
