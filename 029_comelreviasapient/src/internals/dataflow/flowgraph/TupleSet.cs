/*
 * Holds a set of tuples compared by reference, in insertion order, inside an array that can have
 * spare slots. Only the first UsedCount entries of Storage are members. asArray trims the array to
 * exactly that count, so Tuples and asArray hand out the internal array itself.
 */
using System;
using System.Text;

using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	public class TupleSet : ITupleSet
	{
		private static readonly com.elrevia.sapient.internals.dataflow.tuples.Tuple[] emptyArray = new com.elrevia.sapient.internals.dataflow.tuples.Tuple[0];

		/// <summary>
		/// Number of live entries. Slots at or past this index hold stale or null references.
		/// </summary>
		private int used;
		private com.elrevia.sapient.internals.dataflow.tuples.Tuple[] tuplesArray;

		public bool Empty
		{
			get {return used == 0;}
		}

		internal com.elrevia.sapient.internals.dataflow.tuples.Tuple[] Storage
		{
			get { return tuplesArray; }
		}

		internal int UsedCount
		{
			get { return used; }
		}

		public ITuple[] Tuples
		{
			get { return asArray(); }
		}

		internal TupleSet()
		{
			tuplesArray = emptyArray;
			// Only resets the count. The array is kept and reused.
			clear();
		}

		public void clear()
		{
			used = 0;
		}

		public bool intersect(TupleSet s)
		{
			return filter(s.asArray());
		}

		public bool filter(com.elrevia.sapient.internals.dataflow.tuples.Tuple[] a)
		{
			// Compacts in place. Survivors are re-inserted into the same array at positions no
			// greater than their old index, so no entry is overwritten before it is read. For
			// {A,B,C} filtered by [C,A], A is written to slot 0 and C to slot 1, leaving used at
			// 2.
			com.elrevia.sapient.internals.dataflow.tuples.Tuple[] copy = tuplesArray; 
			int prevCount = used;
			clear();           
			for (int i = 0; i < prevCount; i++)
			{
				for (int j = 0; j < a.Length; j++)
                {
                    if (copy[i] == a[j])
					{
						insert(a[j]);
						break;
					}
				}//for
			}//for

            // True only when at least one tuple was removed.
            return (prevCount != used) ? true : false;
        }//filter

		public bool insert(TupleSet s)
		{
			return insert(s.asArray());
		}

		public bool insert(com.elrevia.sapient.internals.dataflow.tuples.Tuple[] ts)
		{
			bool result = false;
			if (ts != null)
			{
				for (int i = 0; i < ts.Length; i++)
				{
					result |= insert(ts[i]);
				}//for
			}//if
			return result;
		}//insert(Tuple[])

		public bool insert(com.elrevia.sapient.internals.dataflow.tuples.Tuple t)
		{
			// Linear search by reference, so inserting the same tuple twice returns false and
			// leaves the set unchanged.
			for (int i = 0; i < used; i++)
			{
				if (t == tuplesArray[i])
				{
					return false;
				}//if
			}//for
			if (used == tuplesArray.Length)
			{
				// Grows by 20 slots at a time, starting from the shared empty array.
				com.elrevia.sapient.internals.dataflow.tuples.Tuple[] newArray = new com.elrevia.sapient.internals.dataflow.tuples.Tuple[used + 20];
				System.Array.Copy(tuplesArray, 0, newArray, 0, used);
				tuplesArray = newArray;
			}//if
			tuplesArray[used] = t;
			used++;
			return true;
		}//insert(Tuple)

		public com.elrevia.sapient.internals.dataflow.tuples.Tuple[] asArray()
		{
			// Trims storage to exactly used entries. The next insert then finds the array full and
			// grows it again.
			if (used != tuplesArray.Length)
			{
				com.elrevia.sapient.internals.dataflow.tuples.Tuple[] newArray = new com.elrevia.sapient.internals.dataflow.tuples.Tuple[used];
				System.Array.Copy(tuplesArray, 0, newArray, 0, used);
				tuplesArray = newArray;
			}//if
			return tuplesArray;
		}

		public String printBrief()
		{
			StringBuilder s = new StringBuilder();
			s.Append(" [");
			for (int i = 0; i < used; i++)
			{
				if (i != 0)
				{
					s.Append(", ");
				}
				s.Append(tuplesArray[i].getTupleId());
			}
			s.Append("]\n");
			return s.ToString();
		}
	}//class TupleSet
}
