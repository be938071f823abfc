using System.Diagnostics;

namespace Elrevia.Studio.Together.Impl.Project
{
  /// <summary>
  /// Provides diagnositc messanges for the QUAVABEX integration
  /// using the ".NET ConditionalAttribute" to turn on and off
  /// messages according to defined build configuration symbols.
  /// </summary>
  internal class IntegrationLog
  {
    /// <summary>
    /// Calls are compiled away unless MYDEBUG is defined.
    /// </summary>
    [Conditional("MYDEBUG")]
    internal static void debug(string s)
    {
    }
  }
}
