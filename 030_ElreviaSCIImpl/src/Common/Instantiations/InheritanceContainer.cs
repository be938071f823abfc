/*
 * Inheritance queries: a list-based lookup plus the Implements and Extends sequences.
 */
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
  interface InheritanceContainer
  {
    IEnumerable GetInheritances(IEnumerable list);
    IEnumerable Implements { get;}
    IEnumerable Extends { get; }
  }
}
