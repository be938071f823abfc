using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// This interface needs to be implemented by anything that will have
	/// a SCIElement associated with it.
	/// </summary>
	public interface SciElementGetter
	{
		/// <summary>
		/// Returns the SCIElement object associated with us.
		/// </summary>
		SciElement Element
		{
			// Read-only, so implementers expose the element they carry but callers cannot replace
			// it through this contract.
			get;
		}
	}
}
