/*
 * Static entry points for model tracing whose bodies are all empty, so calls, including those
 * DebugMonitor.TraceModel forwards, have no effect. The three-argument TraceModel passes an empty
 * text to the four-argument one.
 */
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics.UI;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
  public static class ModelTracer
  {
    #region Static Methods

    public static void TraceModel(
      object objSender,
      string sCategory,
      string sEvent)
    {
      TraceModel(objSender, sCategory, sEvent, "");
    }

    public static void TraceModel(
      object objSender,
      string sCategory,
      string sEvent,
      string sText)
    {
    }

    public static void RefreshModelView(DebugModelTree mtree)
    {
    }

    #endregion

    #region Static Functions

    public static void Startup()
    {
    }

    public static void Cleanup()
    {
    }

		public static void SetPerformerMiner(PerformerMiningDevice performerMiningDevice)
		{
		}

    #endregion
  }
}
