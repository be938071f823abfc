using System;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.util {
	/// <summary>
	/// A set of plain objects with bulk union, difference and intersection operations.
	/// </summary>
	public interface ISafeSet
	{
		/**
		 * returns true if the set contains an element with the same value x
		 * otherwise returns false
		 */
		bool contains( Object x);

		/**
		 * adds element to the set if another element with an equal value does not already exist
		 */
		void add( Object x );

		/**
		 * removes element from the set
		 */
		void remove(Object x );

		/**
		 * adds all of the elements in other to this set if they are not
		 * already present
		 */
		void addAll(ISafeSet other );

		/**
		 * removes from this set all of its elements(if any) that are also
		 * contained in other
		 */
		void removeAll( ISafeSet other );

		/**
		 * retains only the elements in this set that are contained in the
		 * specified set
		 */
		void retainAll(ISafeSet other);
	}
}
