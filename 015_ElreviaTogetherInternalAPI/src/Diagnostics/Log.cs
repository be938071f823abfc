/*
 * Importance-filtered trace system. Each Trace, EnterMethod, ExitMethod or TraceException call
 * first compares its level with m_ImportanceLevel and does nothing when the level is lower. If it
 * passes, null fields are replaced, a TraceRecord is built with the current time and indent, and
 * the record goes to every OnTrace subscriber. EnterMethod and ExitMethod move the indent so
 * nested calls show their depth, and TraceException flattens an exception and its inner exceptions
 * into one detail text. The format-string overloads format only after the level check passes.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
	/// <summary>
	/// Trace system.
	/// </summary>
	public class Log
	{
		/// <summary>
		/// A snapshot of one trace event; its properties are read-only once it is constructed.
		/// </summary>
		public class TraceRecord
		{
			public TraceRecord( DateTime Time, string Category, string SubSystem,
					string Sender, string Message, string DetailMessage, int Indent, int ImportanceLevel)
			{
				m_Time = Time;
				m_Category = Category;
				m_SubSystem = SubSystem;
				m_Sender = Sender;
				m_Message = Message;
				m_DetailMessage = DetailMessage;				
				m_Indent = Indent;
				m_ImportanceLevel = ImportanceLevel;
			}

			public DateTime Time	{	get{	return m_Time;		}		}
			public string Category	{	get{	return m_Category;		}		}
			public string SubSystem	{	get{	return m_SubSystem;		}		}
			public string Sender { get { return m_Sender; } }
			public string Message	{	get{	return m_Message;		}		}
			public string DetailMessage	{	get{	return m_DetailMessage;		}		}
			public int Indent	{	get{	return m_Indent;		}		}
			public int ImportanceLevel {	get{	return m_ImportanceLevel;		}		}

			/// <summary>
			/// Indent and ImportanceLevel are left out of this text.
			/// </summary>
			public override string ToString()
			{
				StringBuilder Result = new StringBuilder();
				
				Result.AppendLine( "Time: " +  Time.ToString() );
				Result.AppendLine( "Category: " + Category );
				Result.AppendLine( "Subsystem: " + SubSystem );
				Result.AppendLine( "Sender: " +  Sender );
				Result.AppendLine( "Message: " +  Message );
				Result.AppendLine( "Details: " +  DetailMessage);

				return Result.ToString();
			}

			private DateTime m_Time;
			private string m_Category;
			private string m_SubSystem;
			private string m_Sender;
			private string m_Message;
			private string m_DetailMessage;
			private int m_Indent;
			private int m_ImportanceLevel;
		}

		private const string ExceptionDetailMessageTemplate = "Exception type: {0}\n Message: {1}\n StackTrace: {2}\n";
		private const string Unknown = "Unknown";
		private const string LogSystem = "Log system";

		public static class Category
		{	
			public const string HostError = "Host error";
			public const string CallStack = "Call stack";
			public const string LogicError = "Logic error";
			public const string Info = "Info";
			public const string ExceptionInfo = "Exception info";
						
		};
			
		/// <summary>
		/// A higher value means more important. A record is kept when its level is greater than or
		/// equal to the log's level, so a log at 10 keeps ExceptionInfo and the error levels but
		/// drops Info (5) and CallStack (0).
		/// </summary>
		public static class Level
		{
			public const int CriticalError = 100;
			public const int HighSeverityError = 90;
			public const int MediumSeverityError = 80;
			public const int LowSeverityError = 70;
			public const int ExceptionInfo = 10;
			public const int Info = 5;
			public const int CallStack = 0;
			/// <summary>
			/// Used for the log system's own messages, so they pass any threshold.
			/// </summary>
			public const int Maximum = int.MaxValue;
		};

		private int m_Indent;
		private int m_ImportanceLevel;

		/// <summary>
		/// Handlers are kept in a list. Adding the same handler twice makes it run twice per
		/// record, and Remove drops only its first occurrence.
		/// </summary>
		public event OnTraceHandler OnTrace
		{
			add
			{
				m_OnTraceEventHandlers.Add(value);
			}
			remove
			{
				m_OnTraceEventHandlers.Remove(value);
			}
		}

		private List<OnTraceHandler> m_OnTraceEventHandlers = new List<OnTraceHandler>();

		public void EnterMethod( string SubSystem, object Sender, string MethodName, string ParametersFormatString, params object[] Parameters)
        {
            // The level is checked before String.Format, so filtered calls skip the formatting
            // cost.
            if (Level.CallStack >= m_ImportanceLevel)
				EnterMethod( SubSystem, Sender, MethodName, String.Format(ParametersFormatString, Parameters));
		}

		public void EnterMethod( string SubSystem, object Sender, string MethodName)
        {
            if (Level.CallStack >= m_ImportanceLevel)
				EnterMethod( SubSystem, Sender, MethodName, null);
		}

		public void EnterMethod( string SubSystem, object Sender, string MethodName, string DetailMessage)
		{
            // CallStack is 0, so enter and exit records appear only when the log's level is 0 or
            // lower.
            if (Level.CallStack >= m_ImportanceLevel)
			{
			    // A null MethodName is reported at Maximum level, but the enter record is still
			    // written, with the text "Enter to ".
			    if (null == MethodName)
				{
					Trace( Level.Maximum, "Log system error", LogSystem, this.ToString(), "EnterMethod method: MethodName is null" );
				}

				// The indent is raised before tracing, while ExitMethod traces before lowering it,
				// so a method's enter and exit records share one depth. Starting at 0, both
				// records carry 1, and the indent then returns to 0.
				++m_Indent;

				Trace( Level.CallStack, Category.CallStack, SubSystem, Sender, "Enter to "+MethodName, DetailMessage);
			}
		}
		
		public void ExitMethod( string SubSystem, string ClassName, string MethodName)
        {
            if (Level.CallStack >= m_ImportanceLevel)
				ExitMethod( SubSystem, ClassName, MethodName, null);
		}

		/// <summary>
		/// ClassName stands in as the sender of the exit record.
		/// </summary>
		public void ExitMethod( string SubSystem, string ClassName, string MethodName, string ReturnValue)
        {
            if (Level.CallStack >= m_ImportanceLevel)
			{
				if (null == MethodName)
				{
					Trace( Level.Maximum, "Log system error", LogSystem, this.ToString(), "ExitMethod method: MethodName is null" );
				}
				
				string messageWithReturnValue = null;
				if ( null != ReturnValue )
					messageWithReturnValue = "Return value: " + ReturnValue;
				
				Trace( Level.CallStack, Category.CallStack, SubSystem, ClassName, "Exit from "+MethodName, messageWithReturnValue );
				// The field is changed directly, so the Indent setter's check does not run here;
				// an exit with no matching enter leaves the indent at -1.
				--m_Indent;
			}
		}

		public void Trace( int ImportanceLevel, string Category, string SubSystem, object Sender,
			string Message)
		{
			if (ImportanceLevel >= m_ImportanceLevel)
				Trace( ImportanceLevel, Category, SubSystem, Sender, Message, null);
		}

		public void Trace( int ImportanceLevel, string Category, string SubSystem, object Sender,
			string Message, string DetailMessageFormatString, params object[] FormatArgs)
		{
			if (ImportanceLevel >= m_ImportanceLevel)
				Trace( ImportanceLevel, Category, SubSystem, Sender, Message, String.Format(DetailMessageFormatString, FormatArgs));
		}

		public void Trace( int ImportanceLevel, string Category, string SubSystem, object Sender,
			string Message, string DetailMessage)
		{
			if (ImportanceLevel >= m_ImportanceLevel)
			{
				// Null category, subsystem and sender become "Unknown"; a null message or detail
				// becomes an empty string.
				string TraceCategory = null == Category ? Unknown : Category;
				string TraceSubSystem = null == SubSystem ? Unknown : SubSystem;
				string TraceSender = null == Sender ? Unknown : Sender.ToString();
				string TraceMessage = null == Message ? string.Empty : Message;
				string TraceDetailMessage = null == DetailMessage ? string.Empty : DetailMessage;
				
				// The record's time is the local DateTime.Now at the moment the record is built.
				TraceRecord Trace = new TraceRecord( System.DateTime.Now, TraceCategory, TraceSubSystem, TraceSender, TraceMessage, TraceDetailMessage, m_Indent, ImportanceLevel);

				Fire_OnTrace( Trace);
			}
		}
		
		public void TraceException( string SubSystem, object Sender, Exception Exception)
		{
			// Any failure while building the report is caught and traced at Info level rather than
			// passed to the caller. That record is kept only when the log's level is 5 or lower.
			try
			{
				if (Level.ExceptionInfo >= m_ImportanceLevel)
					TraceException( SubSystem, Sender, Exception, null);
			}
			catch( Exception Ex )
			{
				DebugAssert.Exception( Ex );
				Trace( Level.Info, "Log system error", LogSystem, this.ToString(), "TraceException: exception was thrown.", Ex.ToString() );
			}
		}


		public void TraceException( string SubSystem, object Sender, Exception Exception,
			string DetailMessageFormatString, params object[] FormatArgs)
		{
			try
			{
				// String.Format throws when the format string is null or does not match its
				// arguments; the catch below records that as a log system error.
				if (Level.ExceptionInfo >= m_ImportanceLevel)
					TraceException( SubSystem, Sender, Exception,
					String.Format( DetailMessageFormatString, FormatArgs));
			}
			catch( Exception Ex )
			{
				DebugAssert.Exception( Ex );
				Trace( Level.Info, "Log system error", LogSystem, this.ToString(), "TraceException: exception was thrown.", Ex.ToString() );
			}
		}

		public void TraceException( string SubSystem, object Sender, Exception Exception,
			string DetailMessage)
		{
			try
			{
				// prepare detail report
				if (Level.ExceptionInfo >= m_ImportanceLevel)
				{
					// The loop raises the indent once per exception in the chain, but the indent
					// is restored before Trace, so the record carries the caller's original
					// indent.
					int orgIndent = m_Indent;


					Exception ex = Exception;
					// The message names only the outermost exception; inner exceptions are
					// described in the details.
					string sMessage = "Exception of type " + ex.GetType().ToString() + " has been thrown." +
						System.Environment.NewLine + "Message: " + ex.Message;
					StringBuilder DetailsMessage = new StringBuilder( "Stack trace:" );
					// The loop visits the exception and then each InnerException. For an outer
					// exception with one inner one, the text holds the outer stack trace and data,
					// then "Inner exception of type ..." with its message, then the inner stack
					// trace and data.
					do
					{
						DetailsMessage.Append( System.Environment.NewLine );
						DetailsMessage.Append(ex.StackTrace);
						DetailsMessage.Append( System.Environment.NewLine );
						// The "Extra data:" header is written whenever Data is non-null, even if
						// it holds no entries.
						if ( ex.Data != null )
						{
							DetailsMessage.AppendLine();
							DetailsMessage.AppendLine("Extra data:");
							foreach ( DictionaryEntry entryPair in ex.Data )
							{
								DetailsMessage.AppendLine( "Key: " + entryPair.Key + " Value: " + entryPair.Value );
							}
						}
						ex = ex.InnerException;
						if ( null != ex )
						{
							DetailsMessage.Append( System.Environment.NewLine );
							DetailsMessage.Append("Inner exception of type " + ex.GetType().ToString() +
								System.Environment.NewLine + "Message: " + ex.Message);
							DetailsMessage.Append( System.Environment.NewLine );
						}
						// increase indent
						++m_Indent;
					}while( null != ex );

					m_Indent = orgIndent;	

					// The caller's own detail text is appended after the whole exception chain.
					if ( null != DetailMessage)
						DetailsMessage.Append(DetailMessage);

					Trace( Level.ExceptionInfo, Category.ExceptionInfo, SubSystem, Sender, sMessage, DetailsMessage.ToString() );

				}
			}
			catch( Exception Ex )
			{
				DebugAssert.Exception( Ex );
				Trace( Level.Info, "Log system error", LogSystem, this.ToString(), "TraceException: exception was thrown.", Ex.ToString() );
			}
		}
		
		private void Fire_OnTrace( TraceRecord Trace)
		{
			// An exception from one handler is swallowed, so the remaining handlers still receive
			// the record.
			foreach( OnTraceHandler handler in m_OnTraceEventHandlers )
			{
				try
				{
					handler(Trace);
				}
        catch (Exception)
        {
        }
      }
		}

		/// <summary>
		/// Creates new Log object. If ImportanceLevel is less than log importance level, output will be skipped.
		/// </summary>
		/// <param name="ImportanceLevel">Log will process further only those records with ImportanceLevel equal to this value or greater.</param>
		public Log(int ImportanceLevel)
		{
			m_ImportanceLevel = ImportanceLevel;

			// This runs while the handler list is still empty, so no handler receives this record;
			// GlobalLog.Setup subscribes only after the constructor returns.
			Trace( Level.Maximum, "Info", LogSystem, this, "Log started, importance level: " + ImportanceLevel.ToString());
		}

		/// <summary>
		/// Current indent level.
		/// </summary>
		public int Indent
		{
			get
			{
				return m_Indent;
			}
			// Rejects negative values with ArgumentException; zero is allowed.
			set
			{
				/// check preconditions
				if (0 > value)
					throw new ArgumentException("Indent can not be less than zero.");

				m_Indent = value;
			}
		}

		public int ImportanceLevel
		{
			get
			{
				return m_ImportanceLevel;
			}
			set
			{
				m_ImportanceLevel = value;
				// Traced at Maximum level, so the change is recorded whatever the new level is.
				Trace( Level.Maximum, "Info", LogSystem, this, "Importance level set to " + value.ToString());
			}
		}
	}
}
