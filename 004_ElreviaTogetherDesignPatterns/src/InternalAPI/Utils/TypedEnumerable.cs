using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Utils
{
	/// <summary>
	/// This class is an IEnumerable wrapper for 1.1 collections to provide support
	/// for type aware foreach statements.
	/// </summary>
	public class TypedEnumerable<T> : IEnumerable<T>
	{
		private readonly IEnumerable _enumerable;
		public TypedEnumerable(IEnumerable enumerable)
		{ 
			_enumerable = enumerable; 
		} 

		public IEnumerator<T> GetEnumerator()
		{ 
			// Each call wraps a new enumerator of the underlying collection, so this wrapper can
			// be enumerated more than once.
			return new TypedEnumerator<T>(_enumerable); 
		} 

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{ 
			return _enumerable.GetEnumerator(); 
		} 
	}
}
