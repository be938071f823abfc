
/*
 * Array creation node: dimension count, per-dimension size expressions and an initializer node.
 */
namespace com.elrevia.sapient.apt
{
public interface AptArrayCreationExpression : AptExpression, AptObject
{

  int NumberOfDimensions
  { get; }

  AptExpression[] Dimensions { get; }

  AptArrayInitializerExpression Initializer { get; }
}
}
