
/*
 * Base statement contract: labels, an unsafe flag, a pseudo check and an integer id.
 */
namespace com.elrevia.sapient.apt
{
public interface AptStatement : AptObject
{
  AptLabel[] Labels { get; }
  bool Unsafe { get; }

  bool isPseudo();
  int Id { get; }
}
}
