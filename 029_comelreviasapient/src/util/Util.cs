/*
 * Static helpers for string replacement, XML escaping, a tick clock with a seconds formatter, and
 * running a runnable while capturing its exception. safeRun returns null on success or a
 * NetException wrapping what was thrown. The nested JavaException and NetException keep the inner
 * exception and expose its message and stack trace.
 */
using System;
using System.IO;
using System.Text;

namespace com.elrevia.sapient.util
{
	
	public class Util
	{
		
		public const bool TestMode = false;
		

		/// <summary>
		/// Replaces every occurrence; a null str throws, and an empty from throws
		/// ArgumentException.
		/// </summary>
		public static System.String replaceAll(System.String str, System.String from, System.String to)
		{
			return str.Replace(from, to);
		}
		
		/// <summary>
		/// Escapes ampersands, quotes and angle brackets for an XML attribute value; null stays
		/// null.
		/// </summary>
		public static System.String escapeXml(System.String s)
		{
			if (s == null)
			{
				return null;
			}
			// The ampersand is replaced first so entities added by later steps are not escaped
			// again, e.g. "<" becomes "&lt;" and not "&amp;lt;".
			return s.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
		}
		
		public static long nanoTime()
		{
			// Returns local wall-clock ticks of 100 nanoseconds, not nanoseconds, so the value can
			// jump when the system clock or time zone changes.
			return System.DateTime.Now.Ticks;
		}

		/// <summary>
		/// Built lazily on the first nanoToString call and then shared by all calls, with no
		/// locking.
		/// </summary>
		private static SupportClass.TextNumberFormat ourFormat = null;
		public static System.String nanoToString(long t)
		{
			if (ourFormat == null)
			{
				ourFormat = SupportClass.TextNumberFormat.getTextNumberInstance();
				ourFormat.setMaximumIntegerDigits(4);
				ourFormat.setMinimumIntegerDigits(1);
				ourFormat.setMaximumFractionDigits(4);
				ourFormat.setMinimumFractionDigits(4);
				ourFormat.GroupingUsed = false;
			}
			// Divides by ten million ticks per second, e.g. 15,000,000 ticks gives "1.5000": up to
			// four integer digits, exactly four fraction digits, no grouping.
			return ourFormat.FormatDouble(t / 10000000.0);
		}
		
		public static System.Exception wrapException(System.Exception e)
		{
			return new Util.NetException(e);
		}
		
		/// <summary>
		/// Any exception from Run is caught and returned wrapped instead of propagating, so callers
		/// must check for a non-null result.
		/// </summary>
		public static System.Exception safeRun(IThreadRunnable r)
		{
			try
			{
				r.Run();
			}
			catch (System.Exception e)
			{
				return wrapException(e);
			}
			return null;
		}
		
        /// <summary>
        /// Private wrapper whose printing calls the inner exception's own printStackTrace by
        /// reflection when it is one of the two wrapper types. Otherwise it writes the inner stack
        /// trace. Both paths then add the innermost exception's trace under "Caused by:".
        /// </summary>
        [Serializable]
        private class JavaException:System.Exception
        {
            internal JavaException(System.Exception e):base(e.ToString())
            {
                this.e = e;
            }
            
            public  void  printStackTrace()
            {
                if (e is Util.NetException || e is Util.JavaException)
                    SupportClass.InvokeMethodAsVirtual(e, "printStackTrace", new object[] { });
                else
                    SupportClass.WriteStackTrace(e, System.Console.Error);

                // GetBaseException returns e itself when e has no inner exception, so the same
                // trace can be printed twice.
                System.Exception cause = e.GetBaseException();
                if (cause != null && cause.StackTrace != null)
                {
                    System.Console.Error.WriteLine("Caused by:\n" + cause.StackTrace);
                }
            }

            public void printStackTrace(System.IO.StreamWriter s)
            {
                if (e is Util.NetException || e is Util.JavaException)
                    SupportClass.InvokeMethodAsVirtual(e, "printStackTrace", new object[] { s });
                else
                    SupportClass.WriteStackTrace(e, s);

                System.Exception cause = e.GetBaseException();
                if (cause != null && cause.StackTrace != null)
                {
                    s.WriteLine("Caused by:\n" + cause.StackTrace);
                }
            }

            /// <summary>
            /// Declared without override, so it hides the base property: code holding the object as
            /// System.Exception sees the base message, which is e.ToString().
            /// </summary>
            public System.String Message
            {
                get
                {
                    return e.Message;
                }
                
            }
            
            /// <summary>
            /// Also hides the base property; each read rebuilds the text into a fresh StringWriter.
            /// </summary>
            public System.String StackTrace
            {
                get
                {
                    System.IO.StringWriter stackTrace = new System.IO.StringWriter();

                    if (e is Util.NetException || e is Util.JavaException)
                        SupportClass.InvokeMethodAsVirtual(e, "printStackTrace", new object[] { stackTrace });
                    else
                        SupportClass.WriteStackTrace(e, stackTrace);

                    System.Exception cause = e.GetBaseException();
                    if (cause != null && cause.StackTrace != null)
                    {
                        stackTrace.WriteLine("Caused by:\n" + cause.StackTrace);
                    }

                    return stackTrace.GetStringBuilder().ToString();
                }
                
            }
            private System.Exception e;
        }
        
        /// <summary>
        /// Public wrapper made by wrapException; its base message is the inner exception's
        /// ToString().
        /// </summary>
        [Serializable]
        public class NetException:System.Exception
        {
            internal NetException(System.Exception e):base(e.ToString())
            {
                this.e = e;
            }
            
            public  void  printStackTrace()
            {
                // AutoFlush makes the text appear at once, since this writer is never flushed or
                // closed.
                System.IO.StreamWriter errorPT = new System.IO.StreamWriter(System.Console.OpenStandardError(), System.Console.Error.Encoding);
                errorPT.AutoFlush = true;
                printStackTrace(errorPT);
            }

            public void printStackTrace(System.IO.StreamWriter s)
            {
                // Writes only the inner stack trace, without the message or exception type.
                s.WriteLine(e.StackTrace);
            }

            public System.String Message
            {
                get
                {
                    return e.Message;
                }
                
            }
            
            public System.String StackTrace
            {
                get
                {
                    return e.StackTrace;
                }
                
            }
            private System.Exception e;
        }
	}
}
