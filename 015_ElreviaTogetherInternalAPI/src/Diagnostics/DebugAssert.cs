/*
 * Assertion helpers that report a failed check through their return value. Null returns true when
 * its argument is null. Bool returns true when its expression is false, so callers write if
 * (DebugAssert.Bool(condition)) throw to guard a precondition. The shorter overloads forward to
 * the three-argument forms with null messages.
 */
using System;
using System.Diagnostics;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
	public static class DebugAssert
	{
		public static bool Null( object Object)
		{
			return Null( Object, (string)null, (string)null);
		}

		public static bool Null( object Object, string Message)
		{
			return Null( Object, Message, (string)null);
		}

		public static bool Null( object Object, string Message,
				                        string DetailMessage)
		{
			StackTrace objTrace = new StackTrace( );
		  string strDebugMsg = DetailMessage + objTrace.ToString();
			return null == Object;
		}

		public static bool Bool(bool Expression)
		{
			return Bool( Expression, (string)null, (string)null);
		}

		public static bool Bool(bool Expression, string Message)
		{
			return Bool( Expression, Message, (string)null);
		}

		public static bool Bool(bool Expression, string Message,
				                         string DetailMessage)
		{
			StackTrace objTrace = new StackTrace( );
			string strDebugMsg = DetailMessage + objTrace.ToString();
			// The result is inverted, so true signals a failed check: GlobalLog.Setup throws when
			// Bool(null == s_Log) returns true, that is, when a log already exists.
			return ! Expression;
		}

	  public static void NotImplemented( )
		{
			NotImplemented( (string)null);
		}

	  public static void NotImplemented( string DetailMessage)
		{
			StackTrace objTrace = new StackTrace( );
			string strDebugMsg = DetailMessage + objTrace.ToString();
		}

		public static void Exception(Exception Exception)
		{
		}
	}
}
