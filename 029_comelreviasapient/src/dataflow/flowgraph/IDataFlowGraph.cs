namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Data flow graph. A DFG is either extracted from the AST or from
	 *   bytecode.
	 */
	public interface IDataFlowGraph : IControlFlowGraph
	{
		/** 
		 * Sets the variables SIdUses and SIdDefs for every basic block. Has to be
		 * called before doGlobalDataflowAnalysis.
		 */
		void doLocalDataflowAnalysis();
	}
}
