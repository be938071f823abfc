namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Meta-Programming compiler interface
	 */
	public interface ITupleSet 
	{
		//accessor
		ITuple[] Tuples
		{
			// The tuples in this set.
			get ;
		}
	}
}
