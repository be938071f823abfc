
/*
 * Source comment node: raw text, content, a documentation flag and parsed tags.
 */
namespace com.elrevia.sapient.apt
{
public interface AptComment : AptObject
{
  string Text { get; }
  string Content { get; }
  bool Documentation { get; }

  AptCommentTag[] Tags { get; }
}
}
