using Elrevia.SCI;

namespace com.elrevia.refactoring.gate
{
	/// <summary>
	/// The model operations the refactorings ask of the platform: namespace lookup and creation,
	/// class creation and moving a class.
	/// </summary>
	public interface SciGate
	{
		SciNamespace getRootNamespace( SciProject project );
		SciNamespace findNamespace( SciProject project, string qualifiedName );
		SciNamespace getContainingNamespace( SciClass cls );
		SciClass moveClass( SciClass cls, SciNamespace destination );
		bool canMoveClass( SciClass cls, SciNamespace destination );
		SciNamespace createNamespace( SciProject project, string qualifiedName );
		SciClass createClass( SciProject project, bool isInterface );
		SciClass createSpecialClass( SciProject project, string refName, SciProperty property );
	}

	/// <summary>
	/// Holds the platform's SciGate; null until the platform sets it.
	/// </summary>
	public class SciGateAccess
	{
		public static SciGate Gate;
	}
}
