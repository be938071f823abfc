using Elrevia.SCI;

namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// What a refactoring works on. Each refactoring adds its own values; the project is the
	/// one the refactoring changes.
	/// </summary>
	public abstract class RefactoringParameters
	{
		public abstract SciProject Project { get; }
	}
}
