
/*
 * Using statement: the acquired resources as one node, and the body.
 */
namespace com.elrevia.sapient.apt
{
public interface AptUsingStatement : AptStatement, AptObject
{
  AptObject AcquiredResources { get; }

  AptStatement Body { get; }
}
}
