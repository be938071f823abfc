/*
 * Holds the one shared Delphi source updater in Instance, and the private constructor stops any
 * other instance from being made.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
    class DelphiSourceUpdater : SourceUpdater
    {
        private DelphiSourceUpdater()
        {
        }

        internal static ISourceUpdater Instance = new DelphiSourceUpdater();
    }
}
