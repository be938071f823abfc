/*
 * Routes QA diagnostics to the global log under a fixed "QA" category. Lower severity numbers are
 * more severe, and a message is written only when its severity is at most MIN_LEVEL. With
 * MIN_LEVEL at 1, only ERROR (1) passes, and WARNING, INFO and DEBUG calls are dropped. The static
 * constructor clears the Sapient error log's debug flag before Tracer is first used.
 */
using System;

namespace Elrevia.Together.QAui
{
	public class Tracer
	{
		public static int ERROR = 1;
		public static int WARNING = 2;
		public static int INFO = 3;
		public static int DEBUG = 4;
		public static void Trace(int severity,String text)
		{
			if ( Tracer.Debug && severity<=MIN_LEVEL )
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(
					0,
					"QA","QA","QA",text);
			}
		}
		public static void Trace(int severity,String text,String detail)
		{
			if ( Tracer.Debug && severity<=MIN_LEVEL )
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(
					0,
					"QA","QA","QA",text,detail);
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

		static Tracer()
		{
			com.elrevia.sapient.util.ErrorLog.debug=false;
		}
		public static void Trace(int severity,Exception e)
		{
			if ( Tracer.Debug && severity<=MIN_LEVEL )
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
					"QA",
					"QA",e);
			}
		}
		public static void Trace(int severity,String text, Exception e)
		{
			if ( Tracer.Debug && severity<=MIN_LEVEL )
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
					"QA",
					"QA",e,text);
			}
			
		}
	}
}
