
/*
 * Visitor context with a single pop operation.
 */
namespace com.elrevia.sapient.apt
{
public interface AptVisitorContext
{
  void pop();
}
}
