using System;
using System.Collections;

namespace Elrevia.SCI.Impl.Delphi {
	#region *** CompositEnumerable ***

	/// <summary>
	/// CompositEnumerable an enumerable aggregating many enumerating.
	/// For example, Its initialized with list of strings collections (i.e array of
	/// IEnumerable of strings), the enumeration will allow to iterate in all collections
	/// exactly like if they were one collection.
	/// </summary>

	internal class CompositEnumerable : IEnumerable {

		private IEnumerable collections;


		#region *** CompositEnumerator ***

		private class CompositEnumerator : IEnumerator {
			/// <summary>
			/// Enumerator of the inner collection now being read; null means the next collection
			/// must be fetched.
			/// </summary>
			IEnumerator current;

			private IEnumerator collectionEnumerator;
			private readonly IEnumerable collections;

			private object currentElement;
			private enum EnumeratorState { BeforeFirst, InList, End };
			private EnumeratorState state;

			public CompositEnumerator(IEnumerable collections) {
				this.collections = collections;
				Reset();
			}

			private bool GetNextElement() {
				while (true) {
					
					// Null entries in the outer collection are skipped, and empty collections make
					// the loop move on to the next one.
					while (current == null) {
						if (!collectionEnumerator.MoveNext())
							return false;

						//get the list out of the collection
						IEnumerable list =  (IEnumerable)collectionEnumerator.Current;
						// Each entry is cast to IEnumerable, so a non-null entry that is not
						// enumerable throws InvalidCastException.
						if (list != null) {
							//get the enumerator
							current = list.GetEnumerator();
						}
					}
					if (current.MoveNext())
						break;
					current = null;
				};

				currentElement = current.Current;
				return true;
			}

			#region IEnumerator Members

			public void Reset() {
				// Reset gets a fresh enumerator from the outer collection instead of calling Reset
				// on the old one, so it works for sources that do not support Reset.
				collectionEnumerator = collections.GetEnumerator();
				state = EnumeratorState.BeforeFirst;
				current = null;
			}

			public object Current {
				get {
					// Current is only valid after MoveNext has returned true, following the
					// IEnumerator contract.
					if (state != EnumeratorState.InList)
						throw new InvalidOperationException();
					return currentElement;
				}
			}

			public bool MoveNext() {
				// Once the end is reached, further calls return false without touching the source
				// enumerators again.
				if (state == EnumeratorState.End)
					return false;

				if (!GetNextElement()) {
					state = EnumeratorState.End;
					currentElement = null;
					return false;
				}

				state = EnumeratorState.InList;
				return true;
			}

			#endregion
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor : an enumerable from one enumerable of enumerable objects
		/// </summary>
		/// <param name="collections"></param>
		internal CompositEnumerable(IEnumerable collections) {
			this.collections = collections;
		}

		/// <summary>
		/// Constructor : an enumerable from a list of enumerable objects
		/// </summary>
		/// <param name="list"></param>
		internal CompositEnumerable(params object[] list) : this((IEnumerable)list) {}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return new CompositEnumerator(collections);
		}

		#endregion
	}
	#endregion
}
