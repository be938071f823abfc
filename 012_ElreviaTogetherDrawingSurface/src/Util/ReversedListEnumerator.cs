/*
 * Enumerates a snapshot copy of a collection from the last element to the first, treating null as
 * empty. count holds the current index and equals list.Count before the first MoveNext, when
 * reading Current throws.
 */
using System;
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ReversedListEnumerator : IEnumerator
	{
		IList list;
		int count;
		public ReversedListEnumerator(ICollection l)
		{
			if(l == null) {
				list = new ArrayList();
			}
			else {
				list = new ArrayList(l);
			}
			Reset();
		}
		#region IEnumerator Members

		public bool MoveNext()
		{
			if(count>0) {
				count--;
				return true;
			}
			else {
				return false;
			}
		}

		public void Reset()
		{
			count = list.Count;
		}

		public object Current
		{
			get
			{
				if(count == list.Count) {
					throw new InvalidOperationException("Enumerator is not open yet");
				}
				return list[count];
			}
		}

		#endregion
	}
}
