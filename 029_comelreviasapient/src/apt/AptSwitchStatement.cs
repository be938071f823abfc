
/*
 * Switch statement: selector expression, default group, case labels and the list of groups.
 */
namespace com.elrevia.sapient.apt
{
public interface AptSwitchStatement : AptStatement, AptObject
{

  AptExpression Selector { get; }

  AptSwitchGroup DefaultGroup { get; }

  AptCaseLabel[] CaseLabels { get; }

  AptSwitchGroup[] getBody();
}
}
