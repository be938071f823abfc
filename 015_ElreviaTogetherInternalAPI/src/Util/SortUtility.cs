/*
 * Sorts ArrayLists and object arrays in place, keeping equal items in their original order.
 * StableSort uses insertion sort for fewer than 20 items and top-down merge sort otherwise. Each
 * algorithm has one overload for ArrayList and one for object[], with the same logic.
 */
using System;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Util {
	public class SortUtility {
    public static void StableSort(ArrayList a, IComparer comparer) {
      // Short lists skip merge sort's recursion and buffer allocations. For example, 19 items go
      // to InsertSort and 20 go to MergeSort.
      if (a.Count < 20) {
        InsertSort(a, comparer);
      } else {
        MergeSort(a, comparer);
      }
    }

    // Insert sort implementation
    public static void InsertSort(object[] a, IComparer comparer) {
      for (int i = 0; i < a.Length; i++) {
        object current = a[i];
        int j = i - 1;
        // The shift stops at an equal item because it needs a strictly positive comparison, which
        // keeps insertion sort stable.
        while (j >= 0 && comparer.Compare(a[j], current) > 0) {
          a[j + 1] = a[j];
          j--;
        }
        a[j + 1] = current;
      }
    }

    public static void InsertSort(ArrayList a, IComparer comparer) {
      for (int i = 0; i < a.Count; i++) {
        object current = a[i];
        int j = i - 1;
        while (j >= 0 && comparer.Compare(a[j], current) > 0) {
          a[j + 1] = a[j];
          j--;
        }
        a[j + 1] = current;
      }
    }

    // Merge sort implementation
    public static void MergeSort(ArrayList a, IComparer cmp) {
      // An empty list gives ub of -1, so lb < ub fails and nothing is done.
      MergeSort(a, 0, a.Count - 1, cmp);
    }

    public static void MergeSort(object[] a, IComparer cmp) {
      MergeSort(a, 0, a.Length - 1, cmp);
    }

    public static void MergeSort(ArrayList a, int lb, int ub, IComparer cmp) {
      if (lb < ub) {
        // The left half gets the extra item on odd lengths. For example, lb 0 and ub 4 give split
        // 2, with halves 0..2 and 3..4.
        int split = (lb + ub) / 2;
        MergeSort(a, lb, split, cmp);
        MergeSort(a, split + 1, ub, cmp);
        merge(a, lb, split, ub, cmp);
      }
    }

    private static void merge(ArrayList a, int lb, int split, int ub, IComparer cmp) {
      int i = lb;
      int j = split + 1;
      int k = 0;

      object[] work = new object[ub - lb + 1];

      while ((i <= split) && (j <= ub)) {
        // Taking the left item on ties (<= 0) keeps equal items in input order.
        if (cmp.Compare(a[i], a[j]) <= 0) {
          work[k++] = a[i++];
        } else {
          work[k++] = a[j++];
        }
      }

      // Only one of these two tail loops does any work, since the main loop ends once either half
      // is used up.
      while (j <= ub) {
        work[k++] = a[j++];
      }

      while (i <= split) {
        work[k++] = a[i++];
      }

      // Copies the merged buffer back over a[lb..ub].
      for (k = 0; k < ub - lb + 1; k++) {
        a[lb + k] = work[k];
      }
    }

    public static void MergeSort(object[] a, int lb, int ub, IComparer cmp) {
      if (lb < ub) {
        int split = (lb + ub) / 2;
        MergeSort(a, lb, split, cmp);
        MergeSort(a, split + 1, ub, cmp);
        merge(a, lb, split, ub, cmp);
      }
    }

    private static void merge(object[] a, int lb, int split, int ub, IComparer cmp) {
      int i = lb;
      int j = split + 1;
      int k = 0;

      object[] work = new object[ub - lb + 1];

      while ((i <= split) && (j <= ub)) {
        if (cmp.Compare(a[i], a[j]) <= 0) {
          work[k++] = a[i++];
        } else {
          work[k++] = a[j++];
        }
      }

      while (j <= ub) {
        work[k++] = a[j++];
      }

      while (i <= split) {
        work[k++] = a[i++];
      }

      for (k = 0; k < ub - lb + 1; k++) {
        a[lb + k] = work[k];
      }
    }
  }
}
