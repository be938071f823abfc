using System;

namespace com.elrevia.sapient.dataflow.flowgraph
{

	/**
	 *   Meta-Programming compiler interface
	 */

	// The temporary VALUE (TVAL) of a Tuple is always the first result of the
	// tuple. But a Tuple can have more than one result.
	public interface ITempVariable : IVar, IVal
	{
		/// <summary>
		/// The tuple whose first result this temporary holds.
		/// </summary>
		ITuple sourceTuple();
	}
}
