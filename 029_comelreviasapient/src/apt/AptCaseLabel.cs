
/*
 * Case label of a switch: a condition expression plus a flag for the default case.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCaseLabel : AptLabel, AptObject
{

  AptExpression Condition { get; }
  bool Default { get; }
}
}
