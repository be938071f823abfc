/*
 * Control flow graph node contract: links to successor and predecessor blocks, its first and last
 * tuples, a Next block, the owning graph, its first APT node, and a reachability flag that
 * setAsReachable sets.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Basic block of a control flow graph.
	 */
	public interface IBasicBlock 
	{
    	
		IBasicBlock[] Successors
		{
			get ;
		}
    	
		IBasicBlock[] Predecessors
		{
			get ;
		}
    	
		ITuple FirstTuple
		{
			get ;
		}
    	
		ITuple LastTuple
		{
			get ;
		}
    	
		bool Reachable
		{
			get ;
		}
    	
		IBasicBlock Next
		{
			get ;
		}
    	
		IControlFlowGraph CFG
		{
			get ;
		}
    	
		AptObject FirstAST
		{
			get ;
		}
    	
		//Logic
		void setAsReachable();
	}
}
