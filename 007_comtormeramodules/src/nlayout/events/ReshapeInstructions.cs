using ConstraintSet = com.tormera.modules.nlayout.util.ConstraintSet;

namespace com.tormera.modules.nlayout.events
{
	/// <summary>
	/// Flags for reshaping one edge; the bits are named in EdgeReshapeInstructionConstants.
	/// </summary>
	public interface EdgeReshapeInstructions : ConstraintSet
	{
	}

	/// <summary>
	/// Flags for reshaping one vertex; the bits are named in VertexReshapeInstructionConstants.
	/// </summary>
	public interface VertexReshapeInstructions : ConstraintSet
	{
	}
}
