/*
 * Signals that a model change is refused. The cause-only constructor reads cause.Message, so a
 * null cause throws NullReferenceException.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	public class VetoException : Exception
	{
		public VetoException(string message)
			: base(message)
		{
		}

		public VetoException(string message, Exception cause)
			: base(message, cause)
		{
		}

		public VetoException(Exception cause)
			: base(cause.Message, cause)
		{
		}
	}
}
