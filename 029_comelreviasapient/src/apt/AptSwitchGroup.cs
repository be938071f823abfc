
/*
 * Switch group: its case labels, its statements, and flags for default and fall-through.
 */
namespace com.elrevia.sapient.apt
{
public interface AptSwitchGroup : AptStatement, AptObject
{

  AptCaseLabel[] CaseLabels { get; }

  AptStatement[] Statements { get; }
  bool DefaultGroup { get; }
  bool FallThrogh { get; }
}
}
