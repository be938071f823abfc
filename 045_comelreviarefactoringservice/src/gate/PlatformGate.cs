using com.elrevia.refactoring.api;

namespace com.elrevia.refactoring.gate
{
	/// <summary>
	/// What the refactorings ask of the IDE platform: the user's folder and running work as one
	/// undoable command.
	/// </summary>
	public interface PlatformGate
	{
		string UserHome { get; }

		void wrapIntoUndoableCommand( IThreadRunnable executor, string description );
	}

	/// <summary>
	/// Holds the platform's PlatformGate; null until the platform sets it.
	/// </summary>
	public class PlatformGateAccess
	{
		public static PlatformGate Gate;
	}
}
