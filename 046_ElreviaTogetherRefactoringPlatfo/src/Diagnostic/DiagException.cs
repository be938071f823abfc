/*
 * Wraps another exception and reports its stack trace, and, when a message was supplied, that
 * message, a colon and a newline before the wrapped exception's own message.
 */
using System;

namespace Elrevia.Together.Refactoring.Platform.Diagnostic
{
	public class DiagException : System.Exception
	{
		private Exception e;
		private string message;

		public DiagException(Exception e, string message)
		{
			this.e = e;
			this.message = message;
		}

		public DiagException(Exception e)
		{
			this.e = e;
		}

		public override string StackTrace
		{
			get
			{
				return e.StackTrace;
			}
		}

		public override string Message
		{
			get
			{
				return message == null ? e.Message : message + ':' + System.Environment.NewLine + e.Message;
			}
		}
	}
}
