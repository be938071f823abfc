
/*
 * Array initializer node holding its element expressions as an array.
 */
namespace com.elrevia.sapient.apt
{
public interface AptArrayInitializerExpression : AptExpression, AptObject
{
  AptExpression[] Initializers { get; }
}
}
