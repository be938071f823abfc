using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Control flow graph. A CFG is either extracted from the AST or from
	 *   bytecode.
	 */

	public interface IControlFlowGraph 
	{
		/// <summary>
		/// Head of the linked list of blocks; walk it with Next.
		/// </summary>
		IBasicBlock BasicBlockList
		{
    		get ;
		}
    	
		/// <summary>
		/// Head of the tuple chain; walk it with Next.
		/// </summary>
		ITuple TupleList
		{
			get ;
		}
    	
		/// <summary>
		/// Holds the user and temporary variables.
		/// </summary>
		IValueTable ValueTable
		{
			get ;
		}
    	
		/// <summary>
		/// The loops found in this graph.
		/// </summary>
		IJavaLoop[] Loops
		{
			get ;
		}
	}
}
