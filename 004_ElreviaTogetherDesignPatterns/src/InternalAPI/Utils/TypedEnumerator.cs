/*
 * Adapts a non-generic IEnumerator to IEnumerator<T> by casting each element to T as it is read.
 * It also copies a non-generic collection into a typed List<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Utils
{
	/// <summary>
	/// This class is an IEnumerator wrapper for 1.1 collections to provide support
    /// for type aware foreach statements.
	/// </summary>
	public class TypedEnumerator<T> : IEnumerator<T>
	{
		protected IEnumerator _enumerator; 

		public TypedEnumerator(IEnumerator enumerator)
		{ 
			_enumerator = enumerator; 
		} 
		public TypedEnumerator(IEnumerable enumerable)
            : this(enumerable.GetEnumerator())
		{ 
			
		} 

		#region IEnumerator<T> Members

		T IEnumerator<T>.Current
		{
			// The cast happens on each read, so an element of the wrong type throws
			// InvalidCastException only when reached.
			get { return (T)_enumerator.Current; }
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
            _enumerator = null;
		}

		#endregion

		#region IEnumerator Members

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}

		public object Current
		{
			get { return _enumerator.Current; }
		}

		#endregion

        public static List<T> EnumerableToArray(IEnumerable list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            List<T> result = new List<T>();
            // A foreach loop typed as T casts every element, so a mismatched element throws
            // InvalidCastException and no list is returned.
            foreach (T pattern in list)
            {
                result.Add(pattern);
            }
            return result;
        }
	}
}
