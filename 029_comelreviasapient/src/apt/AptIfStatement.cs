
/*
 * If statement: a condition, a then-branch statement and an else-branch statement.
 */
namespace com.elrevia.sapient.apt
{
public interface AptIfStatement : AptStatement, AptObject
{

  AptExpression Condition { get; }

  AptStatement ThenStatement { get; }

  AptStatement ElseStatement { get; }
}
}
