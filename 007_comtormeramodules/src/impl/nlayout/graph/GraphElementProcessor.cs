using System;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.impl.nlayout.graph
{
	/**
	* Encapsulates some processing on graph elements. This processing includes condition
	* checking method and action method. Also this interface has result access method.
	* @see GraphDfsIterator @see GraphBfsIterator @see GraphElementsIterator
	*/
	public interface GraphElementProcessor
	{
		/**
		* Gets the result.
		*/
		Object Result //get

		{
			// Read after the walk has finished.
			get;

		}

		/**
		* Initializes processor. This method must be called first before any casting.
		* @param initObjects - necessary for given processor objects.
		*/
		void init(Object[] initObjects);

		/**
		* Checks specified graph element whether some specific condition is true.
		* @param graphElement - graph element to be checked.
		* @return result of checking: true - condition is true, false - condition is false.
		*/
		bool checkCondition(GraphElement graphElement);

		/**
		* Executes some action on specified graph element.
		* @param graphElement - element to execute on some action.
		*/
		void doAction(GraphElement graphElement);

		/**
		* Returns iterator over all visited elements.
		*/
		System.Collections.IEnumerator elements();

	}
}
