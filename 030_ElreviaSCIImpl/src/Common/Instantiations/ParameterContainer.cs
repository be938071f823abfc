/*
 * A single GetParameters member that returns parameters as an untyped IEnumerable.
 */
using System.Collections;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
  interface ParameterContainer
  {
    IEnumerable GetParameters();
  }
}
