/*
 * Keeps a work queue of Processible items that must be handled in an order given by pairwise
 * before/after constraints. setOrder records each constraint in direct maps and in transitively
 * closed maps. Unless the queue is frozen, setOrder also reorders the pending list so that an item
 * follows the predecessors it is placed against, using insertIntoNotProcessedList, which melt,
 * unprocess and unprocessAll share. Callers read the front with current and take it with process,
 * which moves it to the processed list. freeze suspends reordering so many constraints can be
 * added cheaply, and melt rebuilds the pending order afterwards; current, process and the
 * unprocess calls throw while frozen.
 */
using System;
using System.Collections;
using Diagram.Layout.Util;
namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	sealed class LayoutingQueue
	{
		/// <summary>
		/// Exposes the live pending list itself, not a copy.
		/// </summary>
		internal ArrayList NotProcessedList
		{
			get
			{
				return myNotProcessedList;
			}
			
		}
		private const int HashSetInitCapacity = 47;
		private const float HashSetLoadRatio = 0.75f;
		/// <summary>
		/// Pending items, front at index 0; current and process take index 0.
		/// </summary>
		private ArrayList myNotProcessedList = new ArrayList();
		/// <summary>
		/// Processed items in the order process handled them; unprocessAll pops them from the end.
		/// </summary>
		private ArrayList myProcessedList = new ArrayList();
		/// <summary>
		/// Direct constraints: myFromMap maps an item to the items set directly after it, and
		/// myToMap maps it to those set directly before it; both lists are created on first use.
		/// </summary>
		private Hashtable myFromMap = new System.Collections.Hashtable();
		private Hashtable myToMap = new System.Collections.Hashtable();
		/// <summary>
		/// Transitive closure of the same constraints: myAllFromMap holds each item that must
		/// follow a key, and myAllToMap each item that must precede it. setOrder keeps the two as
		/// mirror images, so getOrder can answer from first's side alone.
		/// </summary>
		private Hashtable myAllFromMap = new System.Collections.Hashtable();
		private Hashtable myAllToMap = new System.Collections.Hashtable();
		/// <summary>
		/// While true, setOrder only updates the maps and leaves the pending order stale until
		/// melt.
		/// </summary>
		private bool isFrozen;
		/// <summary>
		/// Marks the item unprocessed and puts it at the front without consulting the order maps.
		/// </summary>
		public  void  add(Processible item)
		{
			item.unprocess();
			myNotProcessedList.Insert(0, item);
		}
		/// <summary>
		/// Both queues must share the frozen state, or a SystemException is thrown. putAll uses
		/// Hashtable.Add, which throws when a key is already present, so the two queues must not
		/// both hold constraints for the same item. Pending and processed items are appended after
		/// this queue's own.
		/// </summary>
		public  void  add(LayoutingQueue queue)
		{
			if (isFrozen != queue.isFrozen)
			{
				throw new System.SystemException();
			}
			putAll(myFromMap, queue.myFromMap);
			putAll(myToMap, queue.myToMap);
			putAll(myAllFromMap, queue.myAllFromMap);
			putAll(myAllToMap, queue.myAllToMap);
			System.Collections.IEnumerator it = queue.myNotProcessedList.GetEnumerator();
			while (it.MoveNext())
			{
				myNotProcessedList.Insert(myNotProcessedList.Count, it.Current);
			}
			it = queue.myProcessedList.GetEnumerator();
			while (it.MoveNext())
			{
				myProcessedList.Insert(myProcessedList.Count, it.Current);
			}
		}
		private void  putAll(System.Collections.IDictionary to, System.Collections.IDictionary from)
		{
			foreach(System.Collections.DictionaryEntry e in from)
				to.Add(e.Key, e.Value);
		}
		/// <summary>
		/// Enumerates the live pending list; changing that list during enumeration invalidates the
		/// enumerator.
		/// </summary>
		public  System.Collections.IEnumerator begin()
		{
			return myNotProcessedList.GetEnumerator();
		}
		/// <summary>
		/// Freezing an already frozen queue throws.
		/// </summary>
		public  void  freeze()
		{
			if (isFrozen)
			{
				throw new System.SystemException();
			}
			isFrozen = true;
		}
		public  void  melt()
		{
			if (!isFrozen)
			{
				throw new System.SystemException();
			}
			// Re-inserts the items in their old order, each landing right after the last of its
			// predecessors already placed, or at the front.
			ArrayList oldNotProcessedList = myNotProcessedList;
			myNotProcessedList = new System.Collections.ArrayList();
			System.Collections.IEnumerator it = oldNotProcessedList.GetEnumerator();
			while (it.MoveNext())
			{
				insertIntoNotProcessedList(it.Current);
			}
			isFrozen = false;
		}
		public  bool  setOrder(Processible first, Processible second)
		{
			// Returns false when the reverse order is already known, and true with nothing changed
			// when this order is already implied; getOrder throws if both arguments are the same
			// item.
			int order = getOrder(first, second);
			if (order < 0)
			{
				return false;
			}
			else if (order > 0)
			{
				return true;
			}
			
			// set "BEFORE"
			getFromSet(first).Add(second);
			getToSet(second).Add(first);
			
			// set "ALL BEFORE"
			HashSet allFirstFrom = getAllFromSet(first);
			HashSet allSecondTo = getAllToSet(second);
			allFirstFrom.Add(second);
			allSecondTo.Add(first);
			
			// Example: with A before B and C before D recorded, setOrder(B, C) first puts C into
			// allFrom[B]. The loop over C's successors adds D to allFrom[B] and B to allTo[D], and
			// the loop over B's predecessors adds A to allTo[C] and C to allFrom[A]. The cross
			// loop then links A to D, leaving A<B<C<D fully closed. secondAfter or firstBefore is
			// null when nothing is recorded, which skips its loop.
			HashSet secondAfter = (HashSet) myAllFromMap[second];
			if (secondAfter != null)
			{
				System.Collections.IEnumerator it = secondAfter.GetEnumerator();
				while (it.MoveNext())
				{
					System.Object next = it.Current;
					if (!allFirstFrom.Contains(next))
					{
						allFirstFrom.Add(next);
						
						HashSet nextTo = getAllToSet(next);
						nextTo.Add(first);
					}
				}
			}
			
			HashSet firstBefore = (HashSet) myAllToMap[first];
			if (firstBefore != null)
			{
				System.Collections.IEnumerator it = firstBefore.GetEnumerator();
				while (it.MoveNext())
				{
					System.Object next = it.Current;
					if (!allSecondTo.Contains(next))
					{
						allSecondTo.Add(next);
						
						HashSet nextFrom = getAllFromSet(next);
						nextFrom.Add(second);
					}
				}
			}
			
			// Every predecessor of first must now also precede every successor of second; the two
			// loops above linked them only to first and second themselves.
			if (secondAfter != null && firstBefore != null)
			{
				System.Collections.IEnumerator itBefore = firstBefore.GetEnumerator();
				while (itBefore.MoveNext())
				{
					System.Object befObj = itBefore.Current;
					
					HashSet allFrom = getAllFromSet(befObj);
					
					System.Collections.IEnumerator itAfter = secondAfter.GetEnumerator();
					while (itAfter.MoveNext())
					{
						System.Object aftObj = itAfter.Current;
						if (!allFrom.Contains(aftObj))
						{
							allFrom.Add(aftObj);
							HashSet allTo = getAllToSet(aftObj);
							allTo.Add(befObj);
						}
					}
				}
			}
			
			// insertIntoNotProcessedList places an item after its predecessors but never moves
			// items that must follow it. So first, second and the pending successors of second are
			// taken out and re-inserted in that order, which puts second after first and each of
			// those successors after second.
			if (!isFrozen)
			{
				// Items that must follow second are taken out too and put back in order after it.
				ArrayList movedAfter = new ArrayList();
				if (secondAfter != null)
				{
					foreach (System.Object item in myNotProcessedList)
					{
						if (secondAfter.Contains(item))
						{
							movedAfter.Add(item);
						}
					}
					foreach (System.Object item in movedAfter)
					{
						myNotProcessedList.Remove(item);
					}
				}
				if (!first.Processed)
				{
					myNotProcessedList.Remove(first);
				}
				if (!second.Processed)
				{
					myNotProcessedList.Remove(second);
				}
				if (!first.Processed)
				{
					insertIntoNotProcessedList(first);
				}
				if (!second.Processed)
				{
					insertIntoNotProcessedList(second);
				}
				foreach (System.Object item in movedAfter)
				{
					insertIntoNotProcessedList(item);
				}
			}
			return true;
		}
		/// <summary>
		/// Reads only first's closed sets; the mirrored maps make this enough to detect either
		/// direction.
		/// </summary>
		public  int getOrder(Processible first, Processible second)
		{
			if (first.Equals(second))
			{
				throw new System.SystemException();
			}
			HashSet after = (HashSet) myAllFromMap[first];
			if (after != null)
			{
				if (after.Contains(second))
				{
					// 1 means second comes after first, -1 means it comes before, and 0 means no
					// order is recorded.
					return 1;
				}
			}
			HashSet before = (HashSet) myAllToMap[first];
			if (before != null)
			{
				if (before.Contains(second))
				{
					return - 1;
				}
			}
			return 0;
		}
		/// <summary>
		/// Returns the stored list of direct predecessors itself, so changes to it affect the
		/// queue; null when none were recorded.
		/// </summary>
		public  ArrayList beforeObjects(Processible item)
		{
			ArrayList before = (ArrayList) myToMap[item];
			if (before != null)
			{
				return before;
			}
			return null;
		}
		public  ArrayList afterObjects(Processible item)
		{
			ArrayList after = (ArrayList) myFromMap[item];
			if (after != null)
			{
				return after;
			}
			return null;
		}
		/// <summary>
		/// Enumerator over the live closed set of predecessors, or null when the item has none
		/// recorded.
		/// </summary>
		public  System.Collections.IEnumerator allBeforeObjects(Processible item)
		{
			HashSet before = (HashSet) myAllToMap[item];
			if (before != null)
			{
				return before.GetEnumerator();
			}
			return null;
		}
		public  System.Collections.IEnumerator allAfterObjects(Processible item)
		{
			HashSet after = (HashSet) myAllFromMap[item];
			if (after != null)
			{
				return after.GetEnumerator();
			}
			return null;
		}
		/// <summary>
		/// Throws while frozen, when the pending order may be stale; null when nothing is pending.
		/// </summary>
		public  Processible current()
		{
			if (isFrozen)
			{
				throw new System.SystemException();
			}
			if (myNotProcessedList.Count != 0)
			{
				return (Processible) myNotProcessedList[0];
			}
			return null;
		}
		public  void  process()
		{
			if (isFrozen)
			{
				throw new System.SystemException();
			}
			// With nothing pending, the ArrayList indexer throws ArgumentOutOfRangeException.
			Processible p = (Processible) myNotProcessedList[0];
			myNotProcessedList.RemoveAt(0);
			p.process();
			myProcessedList.Add(p);
		}
		public  void  unprocess(Processible item)
		{
			if (isFrozen)
			{
				throw new System.SystemException();
			}
			// The item goes back after its predecessors, not simply to the front.
			myProcessedList.Remove(item);
			item.unprocess();
			insertIntoNotProcessedList(item);
		}
		public  void  unprocessAll()
		{
			if (isFrozen)
			{
				throw new System.SystemException();
			}
			// Pops from the newest processed item backwards. Items with no recorded predecessors
			// each go to index 0, so this order restores them: processed [X, Y] re-inserts Y and
			// then X, giving [X, Y, ...].
			while (myProcessedList.Count != 0)
			{
				Processible p = (Processible) myProcessedList[myProcessedList.Count - 1];
				myProcessedList.RemoveAt(myProcessedList.Count - 1);
				p.unprocess();
				insertIntoNotProcessedList(p);
			}
		}
		public  int processedObjectCount()
		{
			return myProcessedList.Count;
		}
		public  int size()
		{
			return myNotProcessedList.Count;
		}
		private void  insertIntoNotProcessedList(System.Object item)
		{
			// myAllToMap holds the items that must come before item.
			HashSet predecessors = (HashSet) myAllToMap[item];
			if (predecessors == null)
			{
				// no "after using" objects. move to top of the queue
				myNotProcessedList.Insert(0, item);
			}
			else
			{
				// The insert goes right after the last predecessor found, so every item that must
				// precede item sits ahead of it; with none found it goes to index 0.
				int lastAfterIndex = 0;
				int currentIndex = 0;
				// The scan runs over the whole list rather than stopping at the first match, so a
				// predecessor far down the list still pushes the item past it.
				System.Collections.IEnumerator it = myNotProcessedList.GetEnumerator();
				while (it.MoveNext())
				{
					if (predecessors.Contains(it.Current))
					{
						lastAfterIndex = currentIndex + 1;
					}
					currentIndex++;
				}
				myNotProcessedList.Insert(lastAfterIndex, item);
			}
		}
		/// <summary>
		/// These getters create a key's list or set on first use, so setOrder can add without null
		/// checks; the closed sets start with capacity HashSetInitCapacity.
		/// </summary>
		private ArrayList getFromSet(System.Object item)
		{
			ArrayList from = (ArrayList) myFromMap[item];
			if (from == null)
			{
				from = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				myFromMap[item] = from;
			}
			return from;
		}
		private ArrayList getToSet(System.Object item)
		{
			ArrayList to = (ArrayList) myToMap[item];
			if (to == null)
			{
				to = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				myToMap[item] = to;
			}
			return to;
		}
		private HashSet getAllFromSet(System.Object item)
		{
			HashSet from = (HashSet) myAllFromMap[item];
			if (from == null)
			{
				from = new HashSet(HashSetInitCapacity);
				myAllFromMap[item] = from;
			}
			return from;
		}
		private HashSet getAllToSet(System.Object item)
		{
			HashSet to = (HashSet) myAllToMap[item];
			if (to == null)
			{
				to = new HashSet(HashSetInitCapacity);
				myAllToMap[item] = to;
			}
			return to;
		}
		/// <summary>
		/// Debug dump of both lists and all four maps.
		/// </summary>
		override public System.String ToString()
		{
			System.String result =
				"LayoutingQueue ( myNotProcessedList = "
				+ SupportClass.CollectionToString(myNotProcessedList) 
				+ ", myProcessedList = "
				+ SupportClass.CollectionToString(myProcessedList)
				+ ", myFromMap = "
				+ SupportClass.CollectionToString(myFromMap)
				+ ", myToMap = "
				+ SupportClass.CollectionToString(myToMap)
				+ ", myAllFromMap = "
				+ SupportClass.CollectionToString(myAllFromMap)
				+ ", myAllToMap = "
				+ SupportClass.CollectionToString(myAllToMap)
				+ " )";
			return result;
		}
	}
}
