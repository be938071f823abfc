
/*
 * A tag inside a comment: its position, integer Kind, tag name and value; AptCommentTag_Fields
 * names integer tag-kind codes 0 to 5.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCommentTag
{
  AptPosition Position { get; }
  int Kind { get; }
  string Tag { get; }
  string Value { get; }
}

public struct AptCommentTag_Fields
{
  public const int UNKNOWN=0;
  public const int RETURNS=1;
  public const int THROWS=2;
  public const int PARAM=3;
  public const int AUTHOR=4;
  public const int VERSION=5;
}
}
