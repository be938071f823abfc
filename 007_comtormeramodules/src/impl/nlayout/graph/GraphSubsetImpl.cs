/*
 * Keeps a set of graph elements in two hashtables, one for vertices and one for edges, each keyed
 * by element Id, so adding an element whose Id is already present replaces the old entry. Every
 * public method takes a case flag: VERTEX or EDGE targets one table, UNKNOWN spans both, and any
 * other value matches no table. The tables are created lazily by init on the first add or
 * replenish, so every reader treats a null table as empty. When adding or removing under UNKNOWN,
 * getValidCase picks the table from the element's runtime type.
 */
using System;
using System.Collections;
using System.Text;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
namespace com.tormera.modules.impl.nlayout.graph
{

	public class GraphSubsetImpl : GraphSubset
	{
		/// <summary>
		/// Null until init creates it; holds elements under their Id.
		/// </summary>
		private System.Collections.Hashtable myVertices;
		private System.Collections.Hashtable myEdges;

		public GraphSubsetImpl()
		{
		}

		/// <summary>
		/// With UNKNOWN this is true only when both tables are empty or absent; an unrecognized
		/// case makes getMap return null, which is what mapIsEmpty then receives.
		/// </summary>
		public override bool isEmpty(System.SByte someCase)
		{
			if (someCase == GraphSubset.UNKNOWN)
			{
				return CollectionUtil.mapIsEmpty(myVertices) && CollectionUtil.mapIsEmpty(myEdges);
			}
			else
			{
				return CollectionUtil.mapIsEmpty(getMap(someCase));
			}
		}

		/// <summary>
		/// Stores each non-null element under its Id and overwrites any existing entry with that
		/// Id. There is no type check, so the caller's choice of map decides where the elements
		/// land.
		/// </summary>
		private void putArrayIntoHashMap(System.Collections.IEnumerator elements, System.Collections.Hashtable map)
		{
			while (elements.MoveNext())
			{
				GraphElement element = (GraphElement) elements.Current;
				if (element != null)
				{
					map[element.Id] = element;
				}
			}
		}

		/// <summary>
		/// Returns the live table rather than a copy, so changes made through it change the subset.
		/// Returns null for UNKNOWN, for unrecognized cases and for a table that has not been
		/// created yet.
		/// </summary>
		public virtual System.Collections.Hashtable getMap(System.SByte someCase)
		{
			switch (someCase)
			{
				
				case GraphSubset.VERTEX: 
					return myVertices;
				
				case GraphSubset.EDGE: 
					return myEdges;
				
				default: 
					return null;
				
			}
		}

		/// <summary>
		/// For VERTEX or EDGE this is the table's live Values view, and for an unrecognized case or
		/// a missing table it is the shared empty list.
		/// </summary>
		public override System.Collections.ICollection getCollection(System.SByte someCase)
		{
			if (someCase == GraphSubset.UNKNOWN)
			{
				return getVerticesAndEdges();
			}
			System.Collections.Hashtable collection = getMap(someCase);
			if (collection != null)
			{
				return collection.Values;
			}
			else
			{
				return CollectionUtil.EMPTY_LIST;
			}
		}

		/// <summary>
		/// When only one table has elements, its live Values view is returned; only when both have
		/// elements is a new ArrayList built, with vertices first and edges after. Whether later
		/// adds appear in the result therefore depends on which branch ran.
		/// </summary>
		private System.Collections.ICollection getVerticesAndEdges()
		{
			bool verticesEmpty = CollectionUtil.mapIsEmpty(myVertices);
			bool edgesEmpty = CollectionUtil.mapIsEmpty(myEdges);
			if (verticesEmpty && edgesEmpty)
			{
				return CollectionUtil.EMPTY_LIST;
			}
			if (!verticesEmpty && edgesEmpty)
			{
				return myVertices.Values;
			}
			if (verticesEmpty && !edgesEmpty)
			{
				return myEdges.Values;
			}
			ArrayList list = new ArrayList();
			list.AddRange(myVertices.Values);
			list.AddRange(myEdges.Values);
			return list;
		}

		/// <summary>
		/// With UNKNOWN the vertex table is checked first, so if a vertex and an edge share an Id,
		/// the vertex is returned.
		/// </summary>
		public override GraphElement getGraphElement(GraphElementId elementId, System.SByte someCase)
		{
			if (someCase == GraphSubset.UNKNOWN)
			{
				System.Object el = myVertices == null?null:myVertices[elementId];
				return (GraphElement) (el != null?el:myEdges == null?null:myEdges[elementId]);
			}
			System.Collections.Hashtable map = getMap(someCase);
			return (GraphElement) (map == null?null:map[elementId]);
		}

		public override bool contains(GraphElementId elementId, System.SByte someCase)
		{
			if (someCase == GraphSubset.UNKNOWN)
			{
				// Short-circuits, so the edge table is consulted only when no vertex has this Id.
				bool result = contains(elementId, GraphSubset.VERTEX);
				return result || contains(elementId, GraphSubset.EDGE);
			}
			else
			{
				System.Collections.Hashtable map = getMap(someCase);
				return map != null && map.ContainsKey(elementId);
			}
		}

		public override int getSize(System.SByte someCase)
		{
			if (someCase == GraphSubset.UNKNOWN)
			{
				// A missing table counts as zero; for example, 3 vertices and no edge table give 3
				// + 0 = 3.
				return getSize(GraphSubset.VERTEX) + getSize(GraphSubset.EDGE);
			}

			Hashtable map = getMap(someCase);
			if (map != null)
			{
				return map.Count;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns false only for cases other than VERTEX and EDGE, and callers use that result to
		/// skip the write entirely.
		/// </summary>
		private bool init(System.SByte someCase)
		{
			switch (someCase)
			{
				
				case GraphSubset.VERTEX :
					
					if (myVertices == null)
					{
						myVertices = new System.Collections.Hashtable();
					}
					return true;
				
				case GraphSubset.EDGE :
					
					if (myEdges == null)
					{
						myEdges = new System.Collections.Hashtable();
					}
					return true;
				
				default :
					
					return false;
				
			}
		}

		public override void addTo(GraphElement element, System.SByte someCase)
		{
			if (element == null)
			{
				return;
			}
			if (someCase == GraphSubset.UNKNOWN)
			{
				someCase = getValidCase(element);
			}
			// An unrecognized explicit case fails init, so the element is silently not stored.
			if (init(someCase))
			{
				getMap(someCase)[element.Id] = element;
			}
		}

        /// <summary>
        /// Any element that is not a Vertex is treated as an edge.
        /// </summary>
        protected internal virtual System.SByte getValidCase(GraphElement element)
        {
            return (element is Vertex) ? GraphSubset.VERTEX : GraphSubset.EDGE;
        }

		public override void addAllTo(System.Collections.IEnumerator elements, System.SByte someCase)
		{
			if (elements == null)
			{
				return ;
			}
			if (someCase == GraphSubset.UNKNOWN)
			{
				// Under UNKNOWN each element is routed by its own type, but under an explicit case
				// every element goes to that one table.
				addAll(elements);
			}
			else
			{
				if (!init(someCase))
				{
					return;
				}
				putArrayIntoHashMap(elements, getMap(someCase));
			}
		}

		private void  addAll(System.Collections.IEnumerator elements)
		{
			while (elements.MoveNext())
			{
				// A null element passes the cast and is ignored by addTo; a non-GraphElement
				// object makes the cast throw InvalidCastException.
				addTo((GraphElement) elements.Current, GraphSubset.UNKNOWN);
			}
		}

		public override void removeFrom(GraphElement element, System.SByte someCase)
		{
			if (element == null)
			{
				return;
			}
			if (someCase == GraphSubset.UNKNOWN)
			{
				someCase = getValidCase(element);
			}
			Hashtable map = getMap(someCase);
			if (map != null)
			{
				// Removal is by Id, so whatever element holds that Id in the table is dropped, not
				// necessarily this instance.
				map.Remove(element.Id);
			}
		}

		public override void  replenish(GraphSubset replenisher)
		{
			if (replenisher == null)
			{
				return ;
			}
			IList cases = GraphSubsetImpl.cases();
			foreach (System.SByte someCase in cases)
			{
				// Assumes the replenisher is a GraphSubsetImpl; any other GraphSubset makes this
				// cast throw.
				System.Collections.Hashtable increaserMap = ((GraphSubsetImpl) replenisher).getMap(someCase);
				if (increaserMap != null)
				{
					System.Collections.Hashtable myMap = getMap(someCase);
					if (myMap == null)
					{
						init(someCase);
						myMap = getMap(someCase);
					}
					foreach (System.Collections.DictionaryEntry entry in increaserMap)
					{
						// Existing entries win, so an Id already present keeps its current element
						// instead of being overwritten.
						if (!myMap.ContainsKey(entry.Key))
						{
							myMap.Add(entry.Key, entry.Value);
						}
					}
				}
			}
		}

		public override void removeAll(GraphSubset decreaser)
		{
			if (decreaser == null)
			{
				return;
			}
			IList cases = GraphSubsetImpl.cases();
			foreach (System.SByte someCase in cases)
			{
				// Walks the decreaser's elements for each case and removes matching Ids; if this
				// subset has no table for the case, there is nothing to remove.
				System.Collections.IEnumerator elements = decreaser.getCollection(someCase).GetEnumerator();
				System.Collections.Hashtable map = getMap(someCase);
				if (map == null)
				{
					continue;
				}
				while (elements.MoveNext())
				{
					map.Remove(((GraphElement) elements.Current).Id);
				}
			}
		}

		/// <summary>
		/// Builds a new list on each call, holding VERTEX then EDGE; UNKNOWN is left out so that
		/// loops over it visit each table exactly once.
		/// </summary>
		public static System.Collections.ArrayList cases()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			list.Add(VERTEX);
			list.Add(EDGE);
			return list;
		}

		public static System.String getCaseName(System.SByte someCase)
		{
			if (someCase == VERTEX)
			{
				return "vertex";
			}
			if (someCase == EDGE)
			{
				return "edge";
			}
			if (someCase == UNKNOWN)
			{
				return "unknown";
			}

			// Any value other than the three known flags yields "wrong".
			return "wrong";
		}

		/// <returns> a string with all vertices and edges included in the subset.
		/// </returns>
		public override System.String ToString()
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder("GraphSubset:");
			buffer.Append("\nvertices:");
			graphElementsMapToString(myVertices, buffer);
			buffer.Append("\nedges:");
			graphElementsMapToString(myEdges, buffer);
			return buffer.ToString();
		}

		/// <summary>
		/// Writes "empty" for a null or empty map; otherwise it writes a newline and then each
		/// element's string form on its own line, in hashtable order.
		/// </summary>
		private void  graphElementsMapToString(System.Collections.IDictionary geMap, System.Text.StringBuilder outStr)
		{
			if (CollectionUtil.mapIsEmpty(geMap))
			{
				outStr.Append("empty\n");
				return ;
			}
			System.String newLine = "\n";
			System.Collections.IEnumerator iterator = geMap.Keys.GetEnumerator();
			outStr.Append(newLine);
			while (iterator.MoveNext())
			{
				outStr.Append(geMap[iterator.Current]);
				outStr.Append(newLine);
			}
		}
		
		
		/// <summary>
		/// Empties the existing tables but keeps them allocated, so afterwards getMap returns empty
		/// tables rather than null.
		/// </summary>
		public override void clear()
		{
			if (myVertices != null)
			{
				myVertices.Clear();
			}
			if (myEdges != null)
			{
				myEdges.Clear();
			}
		}
	}
}
