namespace com.elrevia.sapient.dataflow.values
{
	 
	/// <summary>
	/// The set of possible index or length ranges of an array value.
	/// </summary>
	public interface AptArrayObjectDomain : AptObjectDomain 
	{
		/**
		 * Adds the range to the set of possible ranges
		 */
		void addElement(long val);
    
		/**
		 * Removes the range to the set of possible ranges.
		 * May change BoundaryStatus from BOUNDED to BAD.
		 */
		void removeElement(long val);
    	
		/**
		* Checks for the possibilities if the "op" is within the current range of the bound
		* Returns values from 0 (false) to 6 (truea)
		*/
		AptBooleanDomain doIN(AptIntegralDomain op);
    
		/**
		 * ArithmeticOperations for ranges specific
		 */
		AptArrayObjectDomain doADD(AptArrayObjectDomain domain);
    	
		/// <summary>
		/// Arithmetic over the ranges of two domains, which yields a new domain.
		/// </summary>
		AptArrayObjectDomain doSUB(AptArrayObjectDomain domain);
    	
		AptArrayObjectDomain doMUL(AptArrayObjectDomain domain);
	}
}
