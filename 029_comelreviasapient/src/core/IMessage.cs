/*
 * Log message contract: a Status taken from IMessage_Fields, an optional exception, text rendered
 * through a template formatter (plain or XML), and a string-keyed property bag.
 */
using System;

namespace com.elrevia.sapient.core
{
	/**
	 *  This class represent a log message.
	 */
	public interface IMessage
	{
		int Status { get; }

		Exception Exception { get; }
		string getMessage( ITemplateFormatter m );
        string getMessage(ITemplateFormatter m, bool isXML);

		object getProperty(string id);
		void setProperty(string id, object val);
	}

	public struct IMessage_Fields
	{
		public const int DATA  = 0;
		public const int INFO  = 1;
		public const int DEBUG = 2;
		public const int ERROR = 3;
		/// <summary>
		/// INFORMATION and FATAL are aliases that equal INFO and ERROR.
		/// </summary>
		public const int INFORMATION = INFO;
		public const int FATAL = ERROR;
	}
}
