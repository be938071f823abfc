using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	/**
	 *   Meta-Programming compiler interface
	 */
	public interface IValueTable 
	{
		/** Looks up a declared variable in the value table. 
		 * arg: an AptVariable
		 * arg: a compiler-internal object */
		IUserVariable findUserVariable(object key);
    	
		/** Adds a declared variable to the value table. */
		IUserVariable addUserVariable(AptVariable @var, int varKind);
    	
		/** Method to add a temp variable to a valueTable
		* arg: the type of the variable (one of those in the valueTable
		* arg: the source tuple, which a tempVar is generated for
		*/
		ITempVariable addTempVariable(int type, ITuple source);
	}
}
