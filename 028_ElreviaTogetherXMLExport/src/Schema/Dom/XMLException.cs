/*
 * Wraps errors of the XML layer. A wrapped exception passes only its message to the base class and
 * is kept in a field that getInnerException returns.
 */
using System;

namespace Elrevia.Together.XMLExport.Schema.Dom
{
public class XMLException : System.Exception
{
	private System.Exception myInnerException;
	public XMLException(System.String message) : base(message)
	{}

	public XMLException(System.Exception inner) : base(inner.Message)
	{
		myInnerException = inner;
	}

	public System.Exception getInnerException()
	{
		return myInnerException;
	}

	public void printStackTrace()
	{ 
		Console.Write(StackTrace);
	}

	/// <summary>
	/// Writes this stack trace, then the inner exception's type and message, but not the inner
	/// stack trace.
	/// </summary>
	public void printStackTrace(System.IO.StreamWriter s)
	{
		s.Write(base.StackTrace);
		if (myInnerException != null) 
		{
			s.WriteLine("Inner exception");
			s.WriteLine(myInnerException.GetType().FullName + ": " + myInnerException.Message);
		}
	}
}
}
