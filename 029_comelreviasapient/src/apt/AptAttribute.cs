
/*
 * Attribute on a declaration: the attribute's class plus its argument expressions.
 */
namespace com.elrevia.sapient.apt
{
public interface AptAttribute : AptObject
{
  AptClass AttributeClass { get; }

  AptExpression[] Parameters { get; }
}
}
