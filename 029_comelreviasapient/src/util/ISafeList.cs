using System;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.util {
	/// <summary>
	/// A list that holds plain objects and uses index-based access.
	/// </summary>
	public interface ISafeList {
		/**
		 * returns true if the collection is empty, false otherwise
		 */
		bool Empty   { get; }

		/**
		 * returns the number of elements in the collection
		 */
		int  size();

		/**
		 * returns the object at the specified position in the collection
		 */
		 Object getItem(int index);

		/**
		 * adds the specified object to the end of the collection
		 */
		bool add(Object obj);

		/**
		 * inserts the specified object into the collection at the specified
		 * position (shifting the object currently at that position (if any) and any
		 * subsequent objects to the right (adding one to their indices)
		 */
		void add(int index, Object obj);

		/// <summary>
		/// Copies the elements into an array. How col is used depends on the implementation.
		/// </summary>
		Object[] toArray(Object[] col);

		/**
		 * removes from the collection all of its elements that are not contained
		 * in the specified collection
		 */
		bool removeAll(ISafeList col);

		/**
		 * returns true if the collection contains an element with the same value x
		 * otherwise returns false
		 */
		bool contains(Object obj);

		/**
		 * clears the collection
		 */
		void clear();
	}
}
