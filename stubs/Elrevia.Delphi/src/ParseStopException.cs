using System;

namespace Elrevia.Delphi
{
	/// <summary>Special exception to stop parse operation on request from parser
	///     assigned compiler exception event handler.</summary>
	[System.Serializable]
	public class ParseStopException : Exception
	{
		/// <summary>
		/// Thrown to stop parsing when the parser's compiler-exception handler asks for it.
		/// </summary>
		public ParseStopException() : base()
		{
		}
	}
}
