using System;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
	/// <summary>
	/// Summary description for GlobalLog.
	/// </summary>
	public class GlobalLog
	{
		/// <summary>
		/// Sets up log system.
		/// </summary>
		/// <param name="ImportanceLevel">Log will contain records with ImportanceLevel equal to this value or greater.</param>
		public static void Setup(int ImportanceLevel)
		{
			/// pre-conditions
			if (DebugAssert.Bool(null == s_Log))
				throw new ApplicationException("Log system already was set up.");

			s_Log = new Log( ImportanceLevel);
			s_Log.OnTrace += new OnTraceHandler(Log_OnTrace);
		}
		
	  private static Log s_Log = null;
		private static Elrevia.Together.InternalAPI.Diagnostics.UI.DebugViewForm s_DebugView = null;

		private static void Log_OnTrace(Log.TraceRecord Trace)
		{
			FileLogger.Instance.Trace(Trace.Sender, Trace.Category, Trace.Message, Trace.DetailMessage);
		}

		public static void Cleanup( )
		{
		}

		/// <summary>
		/// Creates a log at ExceptionInfo level on first use if Setup was never called. A later
		/// call to Setup would then throw. This is not thread-safe.
		/// </summary>
		public static Log Instance
    {
      get
      {
        if ( s_Log == null)
        {
          Setup(Log.Level.ExceptionInfo);
        }
        return s_Log;
      }
    }
	}
}
