
/*
 * Label with its name, preceding comment, referring statements and target statement.
 */
namespace com.elrevia.sapient.apt
{
public interface AptLabel : AptObject
{
  AptStatement[] References { get; }
  string LabelName { get; }
  AptComment CommentBefore { get; }

  AptStatement getTarget();
}
}
