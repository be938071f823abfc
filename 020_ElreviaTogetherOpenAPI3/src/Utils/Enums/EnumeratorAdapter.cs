/*
 * Implements IEnumerator by forwarding every call to one enumerator taken from the collection at
 * construction. Subclasses can read that enumerator directly through Enumerator.
 */
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Utils.Enums
{
	/// <summary>
	/// Wraps the enumerator of an enumerable collection.
	/// </summary>
	public class EnumeratorAdapter : IEnumerator
	{
		public EnumeratorAdapter(IEnumerable enumerable)
		{
			// The enumerator is obtained only once, so every call shares one position until Reset.
			myEnum = enumerable.GetEnumerator();
		}

		public object Current
		{
			get
			{
				return myEnum.Current;
			}
		}

		public bool MoveNext()
		{
			return myEnum.MoveNext();
		}

		public void Reset()
		{
			myEnum.Reset();
		}

		protected IEnumerator Enumerator
		{
			get
			{
				return myEnum;
			}
		}

		private IEnumerator myEnum;
	}
}
