/*
 * Callback that receives the FSA state recorded for an APT object.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.fsa
{
	public interface FSAAnalyzer
	{
		void noteResult (AptObject obj, FSAState s);
	}
}
