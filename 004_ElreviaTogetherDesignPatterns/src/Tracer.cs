/*
 * Filters trace output for the pattern module and forwards what passes to the global log under the
 * "Pattern" category. Every overload logs only when Debug is true and the severity is at most
 * MIN_LEVEL. With Debug fixed at true and MIN_LEVEL at 1, only ERROR (1) passes, while WARNING,
 * INFO and DEBUG are dropped.
 */
#region Elrevia Usings

using System;

using Elrevia.Together.InternalAPI.Diagnostics;

#endregion

namespace Elrevia.Together.DesignPatterns
{
	public class Tracer
	{
		/// <summary>
		/// Lower numbers are more severe, and a message passes when its number does not exceed
		/// MIN_LEVEL.
		/// </summary>
		public static int ERROR = 1;
		public static int WARNING = 2;
		public static int INFO = 3;
		public static int DEBUG = 4;

		private const string c_sTraceCategory = "Pattern";

		public static void Trace(int severity, string text)
		{
            if(Debug && severity <= MIN_LEVEL) {
                GlobalLog.Instance.Trace(0, c_sTraceCategory, c_sTraceCategory, c_sTraceCategory, text);
            }
		}
		
		public static void Trace(int severity, string text, string detail)
		{
            if(Debug && severity <= MIN_LEVEL) {
                GlobalLog.Instance.Trace(0, c_sTraceCategory, c_sTraceCategory, c_sTraceCategory, text, detail);
            }
		}

        public static bool Debug 
        {
            get 
            { 
                return true; 
            }
        }

        public static int MIN_LEVEL 
        {
            get 
            { 
                return 1; 
            }
        }

        public static void Trace(int severity, Exception e)
        {
            if(Debug && severity <= MIN_LEVEL) {
                GlobalLog.Instance.TraceException(c_sTraceCategory, c_sTraceCategory, e);
            }
        }

        public static void Trace(int severity, string text, Exception e)
        {
            if(Debug && severity <= MIN_LEVEL) {
                GlobalLog.Instance.TraceException(c_sTraceCategory, c_sTraceCategory, e, text);
            }
        }
	}
}
