/*
 * Sorts ArrayLists and object arrays stably: StableSort uses insertion sort below 20 elements and
 * recursive merge sort otherwise. Both keep equal elements in their original order, because
 * insertion only shifts past strictly greater elements and merging takes from the left half on
 * ties.
 */
using System;
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class SortUtil
	{
		public static void StableSort(ArrayList a, IComparer comparer)
		{
			if (a.Count < 20) {
				InsertSort(a, comparer);
			}
			else {
				MergeSort(a, comparer);
			}
		}

		public static void InsertSort(object[] a, IComparer comparer)
		{
			for (int	p = 0; p < a.Length;	p++) {
				object key = a[p];
				int	q;
				// Elements strictly greater than key shift one slot right. The loop stops at an
				// equal element, so the key lands after it.
				for (q = p-1; q >=0 && comparer.Compare(a[q],key) > 0; q--) {
					a[q+1] = a[q];
				}
				a[q+1] = key;
			}
		}

		public static void InsertSort(ArrayList a, IComparer comparer)
		{
			for (int	p = 0; p < a.Count;	p++) {
				object key = a[p];
				int	q;
				for (q = p-1; q >=0 && comparer.Compare(a[q],key) > 0; q--) {
					a[q+1] = a[q];
				}
				a[q+1] = key;
			}
		}

		public static void MergeSort(ArrayList a, IComparer cmp)
		{
			MergeSort(a, 0, a.Count-1, cmp);
		}

		public static void MergeSort(object[] a, IComparer cmp)
		{
			MergeSort(a, 0, a.Length-1, cmp);
		}

		public static void MergeSort(ArrayList a, int lb, int ub, IComparer cmp)
		{
			if ( lb < ub) {
				// Bounds are inclusive: lb 0 and ub 4 split into [0..2] and [3..4]. An empty list
				// calls with ub -1 and returns at once.
				int middle = (lb+ub)/2;
				MergeSort(a, lb, middle, cmp);
				MergeSort(a, middle+1, ub, cmp);
				merge(a, lb, middle, ub, cmp);
			}
		}

		private static void merge(ArrayList a, int lb, int split, int ub, IComparer cmp)
		{
			int i = lb, j = split+1, k = 0;
			// After the main loop only one of the two tail loops still has elements. The buffer is
			// then copied back over a[lb..ub].
			object[] merged = new object[ub-lb+1];
			/* merge a[lb..split] with a[split+1..ub] */
			while ( i <= split && j <= ub) {
				if (cmp.Compare(a[i], a[j]) <= 0) merged[k++] = a[i++];
				else merged[k++] = a[j++];
			}

			while (j <= ub) {
				merged[k++] = a[j++];
			}
			while (i <= split) {
				merged[k++] = a[i++];
			}
			for (k = 0; k < ub-lb+1; k++) {
				a[lb+k] = merged[k];
			}
		}
		public static void MergeSort(object[] a, int lb, int ub, IComparer cmp)
		{
			if ( lb < ub) {
				int middle = (lb+ub)/2;
				MergeSort(a, lb, middle, cmp);
				MergeSort(a, middle+1, ub, cmp);
				merge(a, lb, middle, ub, cmp);
			}
		}

		private static void merge(object[] a, int lb, int split, int ub, IComparer cmp)
		{
			int i = lb, j = split+1, k = 0;
			object[] merged = new object[ub-lb+1];
			/* merge a[lb..split] with a[split+1..ub] */
			while ( i <= split && j <= ub) {
				if (cmp.Compare(a[i], a[j]) <= 0) merged[k++] = a[i++];
				else merged[k++] = a[j++];
			}

			while (j <= ub) {
				merged[k++] = a[j++];
			}
			while (i <= split) {
				merged[k++] = a[i++];
			}
			for (k = 0; k < ub-lb+1; k++) {
				a[lb+k] = merged[k];
			}
		}
	}
}
