
/*
 * Assert statement: a condition, an argument expression and a constructor method for the failure
 * object.
 */
namespace com.elrevia.sapient.apt
{
public interface AptAssertStatement : AptStatement, AptObject
{

  AptExpression Condition { get; }

  AptExpression Argument { get; }
  AptMethod AssertionErrorConstructor { get; }
}
}
