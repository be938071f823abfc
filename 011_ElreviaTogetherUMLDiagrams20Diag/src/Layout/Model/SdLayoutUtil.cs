/*
 * Checks that every element of one collection also occurs in another, comparing by object
 * identity. Any miss is raised as an exception.
 */
using System;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{

	internal class SdLayoutUtil
	{
		/// <summary>
		/// Scans the whole list once for each sub-element, so the cost is list size times sub-list
		/// size. An empty subList always passes. The exception names the first element that is not
		/// found.
		/// </summary>
		internal static void assertCorrectSubList(ICollection list, ICollection subList)
		{
			IEnumerator subIterator = subList.GetEnumerator();

			try {
				while (subIterator.MoveNext()) {
					object subElement = subIterator.Current;
					bool found = false;
					IEnumerator listIterator = list.GetEnumerator();

					while (listIterator.MoveNext()) {
						object listElement = listIterator.Current;
						// Both operands are typed object, so this compares references: an equal
						// but distinct object counts as missing.
						if (subElement == listElement) {
							found = true;
							break;
						}
					}

					if (!found) {
						throw new Exception("Cannot find element " + subElement + " from subList " + subList + " in list " + list);
					}
				}
			} finally {
				// Disposes the sub-list enumerator even when the exception above is thrown.
				IDisposable disposable = subIterator as IDisposable;
				if (disposable != null) {
					disposable.Dispose();
				}
			}
		}
	}
}
