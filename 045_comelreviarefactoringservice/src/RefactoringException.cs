using System;

namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// A refactoring that cannot go on. doesNeedReport tells whether the message is shown to the
	/// user; an empty exception made with needReport false ends the refactoring silently.
	/// </summary>
	public class RefactoringException : Exception
	{
		private bool needReport;

		public RefactoringException( string message ) : this( message, true )
		{
		}

		public RefactoringException( string message, bool needReport ) : base( message )
		{
			this.needReport = needReport;
		}

		public bool doesNeedReport()
		{
			return needReport;
		}
	}
}
