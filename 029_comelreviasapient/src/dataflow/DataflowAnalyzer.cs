using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.fsa;


namespace com.elrevia.sapient.dataflow
{
	/// <summary>
	/// Runs dataflow over one method with the given automata.
	/// </summary>
	public interface DataflowAnalyzer 
	{
		// Analyzes the given method (after normalization).
		void analyze(AptMethod method, FSA[] fsa);
	}
}
