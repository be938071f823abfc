using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;

using com.elrevia.sapient.internals.dataflow.tuples;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>A structure to keep interconnections between pure computations of expressions.
	///
	///
	///
	/// It usees the Find/Union algorithm for constructing equivalence classes           
	/// fro given elements.                                                              
	///                                                                                  
	/// Each element of equivalence classis is associated with a unique entry.           
	/// Equivalence is determined by pointers (i.e. identity)                            
	/// 
	///<p>
	///
	/// Internally all objects are organized in a tree structure and each belongs
	/// to a node in the tree.  Initially, each element represents a tree of 
	/// size 1.  During execution, trees are merged via the union operation.
	/// When a union is performed, the root of the second tree is made a child
	/// of the root of the first tree.
	///                                      
	/// Two objects are in the same equivalence class iff they are in the same tree,
	/// iff they have the same tree root. Please note, that we do NOT use any heuristics here, i.e. 
	/// the objects stay in the same trees for all their lifecycle.
	///                                     
	/// When the root of an element is looked up, the element is made to point
	/// directly to the root.
	///
	///</summary>
	public class TupleWebs
	{
		// Representation of the tree for all trees in the following way.
		// Each element points to an element in the tree, initially each
		// element points to itself, representing a tree of size 1
		private int[] links;

		/// <summary>
		///Sole storage of Tuples.
		///</summary>
		private com.elrevia.sapient.internals.dataflow.tuples.ExprTuple[] tuples;

		internal TupleWebs(com.elrevia.sapient.internals.dataflow.tuples.ExprTuple[] tuplesArray)
		{
			this.tuples = tuplesArray;
			links = new int[tuplesArray.Length];
			for (int i = 0; i < links.Length; i++)
			{
				links[i] = i;				
			}
		}//TupleWebs

		/// <summary>
		/// Extracts the equivalence TupleSets and returns them as an array.
		/// </summary>
		/// <returns> An arry containing all extracted TupleSets </returns>
		internal TupleSet[] extract()
		{
			// count for each spinal position (spinal index) the number of 
			// elements in the same tree
			int[] spinals = new int[links.Length];
			int[] idx = new int[links.Length];

			for (int i = 0; i < links.Length; ++i)
			{
				spinals[top(i)]++;
			}//for  
     
			// Gives each root a dense result index. For example, roots 0 and 3 become indexes 0
			// and 1.
			int size = 0;
			for (int i = 0; i < spinals.Length; i++)
			{
				if (spinals[i] != 0)
				{
					idx[i] = size;
					size++;
				}//if
			}//for

			TupleSet[] res = new TupleSet[size];   

			// allocate all equivalence classes
			for (int i = 0; i < spinals.Length; i++)
			{
				if (spinals[i] != 0)
				{
					res[idx[i]] = new TupleSet();
				}//if
			}//for

			// merge all EquivEntry(s) to an equivalence class
			for (int i = 0; i < links.Length; i++) 
			{
				// merge the entry
				res[idx[links[i]]].insert(tuples[i]);
			}//for
			return res;
		}//extract

		/// <summary>
		/// The guard tests storage length and not UsedCount, so an empty set with spare storage
		/// still enters, but the loop does nothing.
		/// </summary>
		internal void merge(TupleSet ts)
		{
			com.elrevia.sapient.internals.dataflow.tuples.Tuple[] ts1 = ts.Storage;
			int c1 = ts.UsedCount;

			if (ts1.Length > 1)
			{
				com.elrevia.sapient.internals.dataflow.tuples.ExprTuple first = (com.elrevia.sapient.internals.dataflow.tuples.ExprTuple)ts1[0];
				for (int i = 1; i < c1; ++i)
				{
					merge(first,(com.elrevia.sapient.internals.dataflow.tuples.ExprTuple)ts1[i]);
				}//for
			}//if
		}//merge(Tuple[])

		/// <summary>
		/// Merge a given ExprTuple to a given TupleSet.
		/// </summary>
		/// <param name="ts"></param>
		/// <param name="t"></param>
		internal void merge(TupleSet ts, com.elrevia.sapient.internals.dataflow.tuples.ExprTuple t)
		{
			com.elrevia.sapient.internals.dataflow.tuples.Tuple[] arr = ts.Storage;
			int size = ts.UsedCount;
			if (size != 0)
			{
				merge((com.elrevia.sapient.internals.dataflow.tuples.ExprTuple)arr[0], t);
			}//if
		}//merge(TupleSet, Tuple)
		
		/// <summary>
		/// The root of t2 is attached under the root of t1. find is a linear scan, so each merge
		/// costs O(n).
		/// </summary>
		internal void merge(com.elrevia.sapient.internals.dataflow.tuples.ExprTuple t1, com.elrevia.sapient.internals.dataflow.tuples.ExprTuple t2)
		{
			int from = top(find(t1));
			int to = top(find(t2));
			if (from != to)
			{
				links[to] = from; // merge
			}            
		}

		/// <summary>
		/// Follows links up to the root and then points idx straight at it. Only idx itself is
		/// compressed, not the nodes in between.
		/// </summary>
		private int top(int idx)
		{
			//	find top
			int i = idx;
			int p;

			// note: we may use recursion, but we need to keep side effects minimal
			for (;;)
			{
				p = links[i];
				if (p == i)
				{
					break;
				}
				i = p;
			}
			
			links[idx] = p;

			return p;
		}//top

		/// <summary>
		/// A tuple not supplied to the constructor is logged in debug mode and then raises an
		/// exception.
		/// </summary>
		private int find(com.elrevia.sapient.internals.dataflow.tuples.ExprTuple t)
		{
			for (int i = 0; i < this.tuples.Length; i++)
			{
				if (this.tuples[i] == t)
				{
					return i;
				}//if
			}//for

			if (ErrorLog.debug)
			{
				ErrorLog.log(1,  t.printBrief());
			}
			throw new System.ApplicationException("TupleWebs.Webs_construction_consistency_check_1");
		}//find

	}//class TupleWebs
}
