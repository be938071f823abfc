using System;
using com.tormera.modules.impl.nlayout.graph;

namespace com.tormera.modules.impl.nlayout.graph
{
	/**
	* Retrieves some data from provided object.
	* @see GraphElementsIterator
	* @see GraphElementListAddAction
	*/
	public interface DataRetriever
	{
		/**
		* Retrieves some data from specified object.
		* @param objectus - object to get some data from.
		*/
		Object retrieveData(Object objectus);
	}
}
