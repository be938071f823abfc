/*
 * Loop contract in the control flow graph: classifies the loop as forever, zero-iteration or
 * run-once, and exposes its nested loops and its statement.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	public interface IJavaLoop
	{
    	
		//Query
    
		bool ForeverLoop
		{
			get ;
		}
    	
		bool ZeroIterationsLoop
		{
			get ;
		}
    	
		bool ExecuteOnceLoop
		{
			get ;
		}
    	
		bool entryIsReachable();
    
		IJavaLoop[] subLoops();
    
		AptStatement stmt();
    	
		//Logic
		void check();
    	
		string printBrief();		
	}
}
