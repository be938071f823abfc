/*
 * Writes timestamped messages and stack traces to _sapient.log beside the executing assembly. The
 * static log overloads pass an entry on only while the debug flag is on and the severity passes
 * MIN_LEVEL. They hand it to the nested Tracer, a lazily created single instance whose constructor
 * deletes any existing log and writes a start banner. Each write reopens the file, appends one
 * line prefixed with the time, and closes it.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace com.elrevia.sapient.util 
{
	/// <summary>
	/// Logs error messages to the common log file.
	/// </summary>
	public class ErrorLog
	{
        /// <summary>
        /// Lower numbers are more severe. The aliases below reuse these four levels: WARN and
        /// WARNING equal 2, and DBG_WARNING and DBG_FAILURE equal 4.
        /// </summary>
        public const int ERRLEVEL_ERROR = 1;
        public const int ERRLEVEL_WARNING = 2;
        public const int ERRLEVEL_INFO = 3;
        public const int ERRLEVEL_DEBUG = 4;
        public const int ERROR = ERRLEVEL_ERROR;
        public const int WARN = ERRLEVEL_WARNING;
        public const int WARNING = ERRLEVEL_WARNING;
        public const int VERBOSE_WARNING = ERRLEVEL_INFO;
        public const int TIMERING = ERRLEVEL_INFO;
        public const int DBG_WARNING = ERRLEVEL_DEBUG;
        public const int DBG_FAILURE = ERRLEVEL_DEBUG;

        /// <summary>
        /// Gate read by every log overload; while it is false nothing from them reaches the Tracer,
        /// and the log file is not even created.
        /// </summary>
        public static bool debug = false;
        public static bool timering = false;
        /// <summary>
        /// A message passes when severity &lt;= MIN_LEVEL, so with the value 0 only a severity of 0
        /// or below gets through.
        /// </summary>
        private static int MIN_LEVEL = 0;

        public class Tracer
        {
	
	        private static Tracer instance;

            protected internal static Tracer Instance
            {
                get
                { 
                    // The Tracer is built on the first trace call, so the old log is deleted and
                    // the banner written at that moment, not at program start.
                    if (instance == null)
                    {
                        instance = new Tracer();
                    }
                    return instance; 
                }
            }

	        private string TraceDir
	        {
		        get
		        { 
			        return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		        }
	        }

	        private string FileName
	        {
		        get
		        { 
                    // Recomputed on each access from the executing assembly's location, so every
                    // entry lands in the same file in that directory.
                    return TraceDir + Path.DirectorySeparatorChar + "_sapient.log";
		        }
	        }

            public static void Trace(string text)
            {
                if (text != null)
                {
                    Instance.DoTrace(text);
                }
            }

            public static void Trace(Exception e)
            {
                StringWriter stack = new StringWriter();
                // A Util.NetException writes its own trace through its printStackTrace method,
                // invoked by name with the writer; any other exception goes to
                // SupportClass.WriteStackTrace.
                if (e is Util.NetException)
                    SupportClass.InvokeMethodAsVirtual(e, "printStackTrace", new Object[] {stack});
                else
                    SupportClass.WriteStackTrace(e, stack);
                Instance.DoTrace(e.Message + "\r\n" + stack.ToString());
                stack.Close();
            }

            public static void Trace(string text, Exception e)
            {
                StringWriter stack = new StringWriter();
                if (text != null)
                {
                    stack.WriteLine(text);
                }
                if (e is Util.NetException)
                    SupportClass.InvokeMethodAsVirtual(e, "printStackTrace", new Object[] {stack} );
                else
                    SupportClass.WriteStackTrace(e, stack);
                // The entry reads: exception message, line break, then the caller's text and the
                // stack trace collected in the writer.
                Instance.DoTrace(e.Message + "\r\n" + stack.ToString());
                stack.Close();
            }
				
            internal Tracer():base()
            {
                // Deleting first makes each process start a fresh log rather than append to the
                // previous run's.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                DoTrace("\r\n---------- Tracer start " + DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToLongTimeString() + " ----------\r\n");
            }
	
            protected internal void DoTrace(string text)
            {
                // Any failure while opening or writing is swallowed, so logging never throws to
                // callers and a failed entry is lost silently.
                try
			    {
				    string fileName = FileName;
				    StreamWriter writer = (File.Exists(fileName)) ? File.AppendText(fileName) : File.CreateText(fileName);
				    writer.WriteLine(DateTime.Now.ToLongTimeString() + " " + text);
				    writer.Flush();
				    writer.Close();
			    }
			    catch (Exception)
			    {}
            }
        }
		        
        private ErrorLog()
        {
        }
		
        /// <summary>
        /// Posts a message to the log file.
        /// </summary>
        /// <param name="severity">severity of the error event</param>
        /// <param name="msg">string to report</param>
        public static void log(int severity, string msg)
        {
            if (debug && severity <= MIN_LEVEL)
            {
                Tracer.Trace(getPrefix(severity) + msg);
            }
        }

        /// <summary>
        /// Posts a stack trace to the log file.
        /// </summary>
        /// <param name="severity">severity of the error event</param>
        /// <param name="ex">exception throw</param>
        public static void log(int severity, Exception ex)
        {
            if (debug && severity <= MIN_LEVEL)
            {
                Tracer.Trace(ex);
            }
        }

        /// <summary>
        /// Posts a stack trace to the log file.
        /// </summary>
        /// <param name="severity">severity of the error event</param>
        /// <param name="ex">exception throw</param>
        public static void log(int severity, string msg, Exception ex)
        {
            if (debug && severity <= MIN_LEVEL)
            {
                Tracer.Trace(msg, ex);
            }
        }

        /// <summary>
        /// Levels 1 to 3 get a label; level 4 and any other value get none.
        /// </summary>
        private static string getPrefix(int severity)
        {
            string prefix;
            switch (severity)
            {
                case ERRLEVEL_ERROR:
                    prefix = "ERROR: ";
                    break;
                case ERRLEVEL_WARNING:
                    prefix = "WARNING: ";
                    break;
                case ERRLEVEL_INFO:
                    prefix = "INFO: ";
                    break;
                default:
                    prefix = "";
                    break;
            }
            return prefix;
        }
    }
}
