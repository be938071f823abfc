/*
 * Enumerates the implementation states and fallback actions that stub members pass to
 * ClsLibImplState.IndicateState.
 */
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  public enum ImplState
  {
    NotImplemented,
    NotSupported
  }

  public enum ImplAction
  {
    ReturnEmptyStubEnumerable,
    DoNothing,
    ReturnNull,
    ReturnFalse
  }
}
