
/*
 * Branch statement linking to its label and to the statement it transfers control to.
 */
namespace com.elrevia.sapient.apt
{
public interface AptBranchStatement : AptStatement, AptObject
{

  AptLabel Label { get; }
  AptStatement Target { get; }
}
}
