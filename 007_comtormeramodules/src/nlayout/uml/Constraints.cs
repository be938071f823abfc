using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;

namespace com.tormera.modules.nlayout.uml
{
	/// <summary>
	/// Constraints of a diagram type; the keys are named in DiagramTypeConstraintConstants.
	/// </summary>
	public interface Constraints : ConstraintSet
	{
	}
}
