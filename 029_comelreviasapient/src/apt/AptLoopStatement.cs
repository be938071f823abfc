
/*
 * General loop shape: initializers, condition, pre- and post-conditions, update statements and
 * body, plus flags that classify the iteration count as forever, once or zero.
 */
namespace com.elrevia.sapient.apt
{
public interface AptLoopStatement : AptStatement, AptObject
{

  AptStatement[] Initializers { get; }

  AptExpression Condition { get; }

  AptExpression PreCondition { get; }

  AptExpression PostCondition { get; }

  AptStatement[] UpdateStatements { get; }
  bool ForeverLoop { get; }
  bool ExecutedOnceLoop { get; }
  bool ZeroIterationsLoop { get; }

  AptStatement getBody();
}
}
