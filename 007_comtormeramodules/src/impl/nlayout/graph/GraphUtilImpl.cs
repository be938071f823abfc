/*
 * Utility routines for a layout graph. They answer ancestry questions over parent chains, take the
 * union of element bounds, adapt enumerations between ids and elements, and collect incident
 * edges. They also reorder vertex and edge lists parent-first, copy a graph or a vertex subset
 * into a fresh graph, move subtrees rigidly and pack boxes into rows. Subset extraction runs
 * separateSubgraph into separateDirectSubgraph, which calls orderVertices, getIncidenceNet and an
 * edge reordering so every parent or endpoint is created before what depends on it. The move
 * methods share pickUpSubtreeContent to gather a vertex's descendants breadth-first. Id maps
 * passed by callers are filled in place and read back by later steps of the same call.
 */
using System;
using System.Collections;
using Diagram.Layout.Util;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.geometry;

using GraphElementId = com.tormera.modules.nlayout.identification.GraphElementId;
using GraphElement = com.tormera.modules.nlayout.graph.GraphElement;
using GraphElementDescriptor = com.tormera.modules.nlayout.graph.GraphElementDescriptor;
using CollectionUtil = com.tormera.modules.impl.nlayout.util.CollectionUtil;
using drawing = System.Drawing;

namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Holds no instance state; every method works only on its arguments, the static layout access
	/// points and the subset category constants.
	/// </summary>
	public class GraphUtilImpl : com.tormera.modules.nlayout.graph.GraphUtil
	{
		/// <summary>
		/// Category codes passed to GraphSubset.addTo and contains: vertices, edges, and the code
		/// used for elements of either kind in applyParallelTranslationRecursively.
		/// </summary>
		private const int SUBSET_VERTICES = 1;
		private const int SUBSET_EDGES = 2;
		private const int SUBSET_ALL = 3;

		public virtual GraphElementId getElementId(GraphElement graphElement)
		{
			// Null-tolerant id accessor; pickUpSpecifiedChildren relies on it so a missing parent
			// yields a null id instead of a dereference.
			return (graphElement != null) ? graphElement.Id : null;
		}
		/// <summary>
		/// Walks from the element's parent up to the root and reports whether any ancestor carries
		/// the given id. The element itself is not tested, so an element is not its own relative.
		/// inspeactedElement is dereferenced without a null check.
		/// </summary>
		public virtual bool isElementVerticalRelative(GraphElement inspeactedElement, GraphElementId relativeClaimantId)
		{
			if (relativeClaimantId == null)
			{
				return false;
			}
			for (Vertex parent = inspeactedElement.getParent(); parent != null; parent = parent.getParent())
			{
				if (relativeClaimantId.Equals(parent.Id))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Nested scan: for each ancestor of first, nearest first, every ancestor of second is
		/// compared by CompareTo, so the first hit is the deepest shared ancestor. Example: first
		/// under A under R, second under B under R; A fails against B and R, then R matches and is
		/// returned. An ancestor of first with a null id stops the search with null.
		/// </summary>
		public virtual Vertex getNearestCommonPredecessor(GraphElement first, GraphElement second)
		{
			if (first == null || second == null)
			{
				return null;
			}
			for (Vertex parent = first.getParent(); parent != null; parent = parent.getParent())
			{
				GraphElementId parentId = parent.Id;
				if (parentId == null)
				{
					return null;
				}
				for (Vertex secondParent = second.getParent(); secondParent != null; secondParent = secondParent.getParent())
				{
					if (parentId.CompareTo(secondParent.Id) == 0)
					{
						return parent;
					}
				}
			}
			return null;
		}
		public virtual bool callAppropriateUpdate(Edge updatedEdge, GraphElementId updatedEndId, bool forceUpdate)
		{
			// If the edge starts at updatedEndId its start is refreshed, otherwise its end, even
			// when the id is at neither end. forceUpdate is not read. Null edge or id gives false.
			return updatedEdge == null || updatedEndId == null ? false : (!updatedEdge.startsWith(updatedEndId) ? updatedEdge.updateEnd() : updatedEdge.updateStart());
		}
		public virtual drawing::Rectangle calculateGraphBounds(Graph graph, drawing::Rectangle boundsStorage)
		{
			// elements(graph) supplies vertices followed by edges.
			return graph != null ? calculateCumulativeBounds(elements(graph), boundsStorage) : drawing::Rectangle.Empty;
		}
		/// <summary>
		/// Unions the bounds of each element whose bounds are non-empty; elements with empty bounds
		/// are ignored, and when nothing contributes the result is Rectangle.Empty. boundsStorage
		/// is a struct parameter, so the caller's rectangle is not changed.
		/// </summary>
		public virtual drawing::Rectangle calculateCumulativeBounds(ICollection elements, drawing::Rectangle boundsStorage)
		{
			if (elements == null || elements.Count == 0)
			{
				return drawing::Rectangle.Empty;
			}
			// The width is set to a marker the loop compares against: while it holds, the next
			// non-empty box replaces storage wholesale, afterwards boxes are merged with
			// joinBoxes. The final check uses the same marker to choose between the union and
			// Empty.
			int INIT_WIDTH_VALUE = -149;
			boundsStorage.Width = INIT_WIDTH_VALUE;
			foreach (GraphElement graphElement in elements)
			{
				// Each element writes its bounds into a fresh empty rectangle, so no earlier value
				// leaks in.
				drawing::Rectangle elementBounds = graphElement.getBoundsTo(drawing::Rectangle.Empty);
				if (!elementBounds.IsEmpty)
				{
					if (boundsStorage.Width == INIT_WIDTH_VALUE)
					{
						boundsStorage = elementBounds;
					}
					else
					{
						BoxInfo.joinBoxes(boundsStorage, elementBounds, ref boundsStorage);
					}
				}
			}
			return boundsStorage.Width != INIT_WIDTH_VALUE ? boundsStorage : drawing::Rectangle.Empty;
		}
		public virtual drawing::Rectangle calculateCumulativeBoundsFromInfos(IEnumerator elementInfos, drawing::Rectangle boundsStorage)
		{
			if (elementInfos == null)
			{
				return drawing::Rectangle.Empty;
			}
			// Same scheme as calculateCumulativeBounds, applied to info records instead of
			// elements; the copy keeps the caller's rectangle untouched.
			drawing::Rectangle areaBounds = boundsStorage;
			// int.MinValue marks that nothing has been joined yet. If no info is matched, Empty
			// is returned.
			areaBounds.Width = int.MinValue;
			drawing::Rectangle storage = drawing::Rectangle.Empty;
			while (elementInfos.MoveNext())
			{
				object info = elementInfos.Current;
				// A VertexInfo is read as a VertexDescriptor. Infos of any other type are skipped.
				if (info is VertexInfo)
				{
					VertexDescriptor descriptor = (VertexDescriptor) info;
					// The rectangle is built from the descriptor's corner and size, so a vertex
					// info contributes exactly its own box.
					storage = new drawing::Rectangle(descriptor.X, descriptor.Y,descriptor.Width, descriptor.Height);
				}
				else if (info is EdgeInfo)
				{
					EdgeInfo edgeInfo = (EdgeInfo) info;
					IList edgeBody = edgeInfo.Body;
					// An edge info with no body contributes nothing and cannot start the union.
					if (edgeBody == null)
					{
						continue;
					}
					// storage is reused across iterations and handed back in as the target for the
					// bounds of the body points.
					storage = com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl.getBoundsTo(edgeBody, storage);
				}
				else
				{
					continue;
				}
				if (areaBounds.Width == int.MinValue)
				{
					areaBounds = storage;
				}
				else
				{
					BoxInfo.joinBoxes(areaBounds, storage, ref areaBounds);
				}
			}
			return areaBounds.Width != int.MinValue ? areaBounds : drawing::Rectangle.Empty;
		}
		public virtual ICollection elements(Graph graph)
		{
			// Vertices come first, then edges; graph is dereferenced, so callers guard against
			// null as calculateGraphBounds does.
			ArrayList storage = new System.Collections.ArrayList();
			storage.AddRange(graph.vertices());
			storage.AddRange(graph.edges());
			return storage;
		}
		/// <summary>
		/// Returns a lazy adapter that resolves each id through parentGraph.getElement as the
		/// caller advances. someCase is not read. Null graph, null ids or an empty id collection
		/// give the shared empty iterator.
		/// </summary>
		public virtual IEnumerator elements(Graph parentGraph, ICollection elementIds, sbyte someCase)
		{
			if (parentGraph == null || elementIds == null || elementIds.Count == 0)
			{
				return CollectionUtil.EMPTY_ITERATOR;
			}
			return new ElementByIdIterator(elementIds.GetEnumerator(), parentGraph);
		}
		public virtual IEnumerator elementsIds(ICollection elements)
		{
			if (elements == null || elements.Count == 0)
			{
				return CollectionUtil.EMPTY_ITERATOR;
			}
			// The adapter yields each element's Id in the source collection's order.
			return new ElementIdIterator(elements.GetEnumerator());
		}
		public virtual IEnumerator descriptorsIds(ICollection elements)
		{
			if (elements == null || elements.Count == 0)
			{
				return CollectionUtil.EMPTY_ITERATOR;
			}
			// Same as elementsIds but reads the id from descriptors rather than elements.
			return new DescriptorIdIterator(elements.GetEnumerator());
		}
		/// <summary>
		/// Keys a SortedList by edge id, so edges come back in id order via GraphElementId's
		/// comparison. Two edges with the same id keep only the later one. A null or empty list
		/// yields an empty collection.
		/// </summary>
		public virtual ICollection sortedIncidentEdges(IList incidentEdges)
		{
			SortedList edges = new SortedList();
			if (!CollectionUtil.listIsEmpty(incidentEdges))
			{
				for (int i = 0; i < incidentEdges.Count; i++)
				{
					Edge curEdge = (Edge)incidentEdges[i];
					edges[curEdge.Id] = curEdge;
				}
			}
			return edges.Values;
		}
		/// <summary>
		/// Gathers the incidence net of every id into one shared list, so an edge reached from
		/// several starting ids appears once.
		/// </summary>
		public virtual IList getIncidenceNet(IEnumerator generatrixIds, Graph parentGraph, IList netStorage)
		{
			if (parentGraph == null || generatrixIds == null)
			{
				return netStorage;
			}
			if (netStorage == null)
			{
				netStorage = new System.Collections.ArrayList();
			}
			while (generatrixIds.MoveNext())
			{
				getIncidenceNet((GraphElementId)generatrixIds.Current, parentGraph, netStorage);
			}
			return netStorage;
		}
		/// <summary>
		/// getIncidentEdges is also called with edge ids, and every incident edge found is recursed
		/// into, so chains of edges attached to edges are collected. Contains keeps each edge once
		/// in netStorage. A null list is replaced by a new ArrayList, which is returned.
		/// </summary>
		public virtual IList getIncidenceNet(GraphElementId starCenterId, Graph parentGraph, IList netStorage)
		{
			if (parentGraph == null)
			{
				return netStorage;
			}
			if (netStorage == null)
			{
				netStorage = new System.Collections.ArrayList();
			}
			IList incedentEdges = parentGraph.getIncidentEdges(starCenterId);
			for (int i = 0; i < incedentEdges.Count; i++)
			{
				Edge edge = (Edge)incedentEdges[i];
				if (!netStorage.Contains(edge))
				{
					netStorage.Add(edge);
				}
				getIncidenceNet(edge.Id, parentGraph, netStorage);
			}
			return netStorage;
		}
		/// <summary>
		/// Reorders the list in place so each item comes after its parent whenever the parent is
		/// also in the list. containsInfos switches the retrievers from elements to descriptors.
		/// Items sharing an id collapse to the last one, so the list can shrink. Example: [child,
		/// parent] becomes [parent, child]; siblings follow Hashtable order, not the input order.
		/// </summary>
		public virtual void orderVertices(IList toBeOrdered, bool containsInfos)
		{
			if (toBeOrdered == null || toBeOrdered.Count <= 1)
			{
				return;
			}
			DataRetriever idRet = containsInfos ? DataRetrivers.ourDescriptorIdRetriever : DataRetrivers.ourElementIdRetriever;
			DataRetriever parentIdRet = containsInfos ? DataRetrivers.ourDescriptorParentIdRetriever : DataRetrivers.ourElementParentIdRetriever;

			// idMap lets a parent id be resolved back to its list item during the recursive
			// insertion.
			IDictionary idMap = new System.Collections.Hashtable();
			for (int i = 0; i < toBeOrdered.Count; i++)
			{
				object cur = toBeOrdered[i];
				object idObj = idRet.retrieveData(cur);
				idMap[idObj] = cur;
			}
			HashSet added = new HashSet();
			IEnumerator circus = idMap.Values.GetEnumerator();
			// The list is cleared only after idMap holds every item, because addToList refills the
			// same list.
			toBeOrdered.Clear();
			while (circus.MoveNext())
			{
				object cur = circus.Current;
				if (!added.Contains(idRet.retrieveData(cur)))
				{
					addToList(cur, toBeOrdered, added, idMap, idRet, parentIdRet);
				}
			}
		}
		/// <summary>
		/// Depth-first: the parent chain is added first, but only through parents present in bolter
		/// and not yet added. Then the item itself is added and its id recorded in setus, so each
		/// id is added once.
		/// </summary>
		private static void addToList(object vertexable, IList toBeOrdered, HashSet setus, IDictionary bolter, DataRetriever idRetriever, DataRetriever parentIdRetriever)
		{
			object parentObj = parentIdRetriever.retrieveData(vertexable);
			object parent = parentObj != null ? bolter[parentObj] : null;
			if (parent != null && (!setus.Contains(idRetriever.retrieveData(parent))))
			{
				addToList(parent, toBeOrdered, setus, bolter, idRetriever, parentIdRetriever);
			}
			toBeOrdered.Add(vertexable);
			setus.Add(idRetriever.retrieveData(vertexable));
		}
		/// <summary>
		/// Before adding the edge, the items stored in bolter under its start and end ids are added
		/// recursively. An edge attached to another listed edge therefore follows it. Those items
		/// are cast to Edge.
		/// </summary>
		private static void addToList(Edge edge, IList toBeOrdered, HashSet setus, IDictionary bolter)
		{
			GraphElementId startId = edge.getStart().Id;
			object start = bolter[startId];
			GraphElementId endId = edge.getEnd().Id;
			object end = bolter[endId];
			if (start != null && (!setus.Contains(startId)))
			{
				addToList((Edge) start, toBeOrdered, setus, bolter);
			}
			if (end != null && (!setus.Contains(endId)))
			{
				addToList((Edge) end, toBeOrdered, setus, bolter);
			}
			toBeOrdered.Add(edge);
			setus.Add(edge.Id);
		}
		/// <summary>
		/// Same as the Edge overload, with endpoint ids read from the info record instead of from
		/// live endpoints.
		/// </summary>
		private static void addToList(EdgeInfo edgeInfo, IList toBeOrdered, HashSet setus, IDictionary bolter)
		{
			GraphElementId startId = edgeInfo.StartElementId;
			object start = bolter[startId];
			GraphElementId endId = edgeInfo.EndElementId;
			object end = bolter[endId];
			if (start != null && (!setus.Contains(startId)))
			{
				addToList((EdgeInfo) start, toBeOrdered, setus, bolter);
			}
			if (end != null && (!setus.Contains(endId)))
			{
				addToList((EdgeInfo) end, toBeOrdered, setus, bolter);
			}
			toBeOrdered.Add(edgeInfo);
			setus.Add(edgeInfo.Id);
		}
		/// <summary>
		/// Reorders edges in place so an edge whose start or end is another listed edge comes after
		/// it. Duplicate ids collapse to one entry as in orderVertices, and lists of zero or one
		/// item are left as they are.
		/// </summary>
		public virtual void orderEdges(IList toBeOrdered, bool containsInfos)
		{
			if (toBeOrdered == null || toBeOrdered.Count <= 1)
			{
				return;
			}
			DataRetriever idRet = containsInfos ? DataRetrivers.ourDescriptorIdRetriever : DataRetrivers.ourElementIdRetriever;

			IDictionary idMap = new System.Collections.Hashtable();
			for (int i = 0; i < toBeOrdered.Count; i++)
			{
				object cur = toBeOrdered[i];
				object idObj = idRet.retrieveData(cur);
				idMap[idObj] = cur;
			}
			HashSet added = new HashSet();
			IEnumerator circus = idMap.Values.GetEnumerator();
			toBeOrdered.Clear();
			while (circus.MoveNext())
			{
				object cur = circus.Current;
				if (!added.Contains(idRet.retrieveData(cur)))
				{
					if (containsInfos)
					{
						addToList((EdgeInfo) cur, toBeOrdered, added, idMap);
					}
					else
					{
						addToList((Edge) cur, toBeOrdered, added, idMap);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new graph holding copies of the given vertices and of the edges among copied
		/// elements, with ids from the new graph's generator. idsMap must be non-null and receives
		/// old id to new id for every copy. backIdsMap, when given, receives new id to old id.
		/// generatrix is reordered in place so each parent is copied before its children.
		/// </summary>
		public virtual Graph separateDirectSubgraph(Graph graph, IList generatrix, IDictionary idsMap, IDictionary backIdsMap)
		{
			if (graph == null || CollectionUtil.listIsEmpty(generatrix) || idsMap == null)
			{
				return null;
			}
			Graph subGraph = createGraph();
			IdGenerator idGenerator = subGraph.IdGenerator;
			IDictionary currentIdsMap = idsMap != null ? idsMap : new System.Collections.Hashtable();
			orderVertices(generatrix, false);
			for (int i = 0; i < generatrix.Count; i++)
			{
				Vertex cur = (Vertex) generatrix[i];
				// getParent() is dereferenced, so every vertex in generatrix needs a parent.
				GraphElementId parentId = cur.getParent().Id;
				Vertex newVert = new VertexImpl(idGenerator.WhiteId);
				newVert.scanCoordinates(cur);
				// The new parent is found by mapping the old parent id through currentIdsMap. That
				// covers parents copied earlier in this loop and entries the caller placed in
				// idsMap beforehand.
				newVert.setParent(subGraph.getVertex((GraphElementId) currentIdsMap[parentId]));
				newVert.getDescriptor().Constraints.readFrom(cur.getDescriptor().Constraints);
				subGraph.addVertex(newVert);
				if (backIdsMap != null)
				{
					backIdsMap[newVert.Id] = cur.Id;
				}
				currentIdsMap[cur.Id] = newVert.Id;
			}
			// Collects every edge incident to the copied vertices, including edges attached to
			// those edges.
			IList edges = getIncidenceNet(elementsIds(generatrix), graph, new System.Collections.ArrayList());
			// Moves each edge after its start and end when those are edges in the list. If the
			// later endpoint index max is at least i, the edge is reinserted after it and i steps
			// back to revisit the slot. Example: [e1, e2] with e1 starting on e2 gives max 1 ≥ 0,
			// so e1 goes to index 2 and is removed from 0, leaving [e2, e1]. Vertex endpoints give
			// IndexOf -1 and leave the edge in place.
			for (int i = 0; i < edges.Count; i++)
			{
				Edge edge = (Edge) edges[i];
				int max = System.Math.Max(edges.IndexOf(edge.getStart()), edges.IndexOf(edge.getEnd()));
				if (max >= i)
				{
					edges.Insert(max + 1, edge);
					edges.RemoveAt(i--);
				}
			}
			for (int i = 0; i < edges.Count; i++)
			{
				Edge currentEdge = (Edge)edges[i];
				GraphElementId newStartId = (GraphElementId)currentIdsMap[currentEdge.getStart().Id];
				// Edges with an end outside the copied set are skipped, which also drops edges
				// attached to skipped edges.
				if (newStartId == null)
				{
					continue;
				}
				GraphElementId newEndId = (GraphElementId) currentIdsMap[currentEdge.getEnd().Id];
				if (newEndId == null)
				{
					continue;
				}
				// An endpoint may be an edge copied earlier in this loop, which is what the
				// reordering above guarantees.
				GraphElement newStart = subGraph.getElement(newStartId);
				GraphElement newEnd = subGraph.getElement(newEndId);
				Edge newEdge = new EdgeImpl(idGenerator.WhiteId, newStart, newEnd, currentEdge.getDescriptor().Constraints.Copy, null);
				newEdge.scanCoordinates(currentEdge);
				newEdge.getDescriptor().Constraints.readFrom(currentEdge.getDescriptor().Constraints);
				subGraph.addEdge(newEdge);
				if (backIdsMap != null)
				{
					backIdsMap[newEdge.Id] = currentEdge.Id;
				}

				// Recording this mapping lets later edges attached to this edge resolve their
				// endpoint.
				currentIdsMap[currentEdge.Id] = newEdge.Id;
			}
			return subGraph;
		}

		/// <summary>
		/// The loop appends each vertex's child ids to the very list it iterates, and Count is
		/// re-read each pass, so grandchildren and deeper descendants are reached too. The caller's
		/// list is left enlarged. The collected vertices are then copied through
		/// separateDirectSubgraph.
		/// </summary>
		public virtual Graph separateGraphAdditive(Graph nativeGraph, ArrayList generativeVertexIds, IDictionary idsMap, IDictionary backIdsMap)
		{
			if (nativeGraph == null || generativeVertexIds == null || idsMap == null)
			{
				return null;
			}
			ArrayList realGenerativeVertices = new System.Collections.ArrayList();
			ArrayList buffer = new System.Collections.ArrayList();
			for (int i = 0; i < generativeVertexIds.Count; i++)
			{
				GraphElementId vertexId = (GraphElementId)generativeVertexIds[i];
				realGenerativeVertices.Add(nativeGraph.getVertex(vertexId));
				buffer.Clear();
				CollectionUtil.appendToList(buffer, elementsIds(nativeGraph.getChildren(vertexId)));
				generativeVertexIds.AddRange(buffer);
			}
			return separateDirectSubgraph(nativeGraph, realGenerativeVertices, idsMap, backIdsMap);
		}

		/// <summary>
		/// Like separateGraphAdditive, with three differences. A null id list copies every vertex,
		/// unknown ids are skipped, and excludeRootIds removes whole subtrees or single edges. A
		/// non-null empty id list returns null.
		/// </summary>
		public virtual Graph separateSubgraph(Graph nativeGraph, ArrayList generatrixIds, IList excludeRootIds, IDictionary idsMap, IDictionary backIdsMap)
		{
			if (nativeGraph == null || (generatrixIds != null && generatrixIds.Count == 0))
			{
				return null;
			}
			ArrayList realGenerativeVertices = new System.Collections.ArrayList();
			if (generatrixIds == null)
			{
				realGenerativeVertices.AddRange(nativeGraph.vertices());
			}
			else
			{
				IList buffer = new System.Collections.ArrayList();
				for (int i = 0; i < generatrixIds.Count; i++)
				{
					GraphElementId vertexId = (GraphElementId) generatrixIds[i];
					Vertex realVertex = nativeGraph.getVertex(vertexId);
					if (realVertex != null)
					{
						realGenerativeVertices.Add(realVertex);
						buffer.Clear();
						CollectionUtil.appendToList(buffer, elementsIds(nativeGraph.getChildren(vertexId)));
						generatrixIds.AddRange(buffer);
					}
				}
			}
			IList edgesForRemove = null;
			// An exclude id naming a vertex drops that vertex and every vertex below it from the
			// copy set. An id naming an edge is remembered and its copy is deleted afterwards,
			// because edges are only chosen during copying.
			if (excludeRootIds != null)
			{
				for (int i = 0; i < excludeRootIds.Count; i++)
				{
					GraphElementId excludeRootId = (GraphElementId) excludeRootIds[i];
					Vertex excludeRoot = nativeGraph.getVertex(excludeRootId);
					if (excludeRoot != null)
					{
						realGenerativeVertices.Remove(excludeRoot);
						for (int j = 0; j < realGenerativeVertices.Count; j++)
						{
							Vertex curRealVertex = (Vertex)realGenerativeVertices[j];
							if (isElementVerticalRelative(curRealVertex, excludeRootId))
							{
								// Stepping j back keeps the scan on the item that RemoveAt shifted
								// into this slot.
								realGenerativeVertices.RemoveAt(j--);
							}
						}
					}
					else
					{
						Edge edge = nativeGraph.getEdge(excludeRootId);
						if (edge != null)
						{
							if (edgesForRemove == null)
							{
								edgesForRemove = new System.Collections.ArrayList();
							}
							edgesForRemove.Add(excludeRootId);
						}
					}
				}
			}
			// Local maps are used when the caller gives none, because the removal step below needs
			// the new-to-old lookup.
			IDictionary currentIdsMap = idsMap != null ? idsMap : new System.Collections.Hashtable();
			IDictionary currentBackIdsMap = backIdsMap != null ? backIdsMap : new System.Collections.Hashtable();
			Graph subGraph = separateDirectSubgraph(nativeGraph, realGenerativeVertices, currentIdsMap, currentBackIdsMap);
			if (edgesForRemove != null)
			{
				IList deletedElements = new System.Collections.ArrayList();
				for (int i = 0; i < edgesForRemove.Count; i++)
				{
					GraphElementId excludeRootId = (GraphElementId) edgesForRemove[i];
					GraphElementId newExludeRootId = (GraphElementId)currentIdsMap[excludeRootId];
					if (newExludeRootId != null)
					{
						deletedElements.Clear();
						// deleteStar removes the copied edge and reports in deletedElements what
						// else it deleted. The pair of each deleted element is removed from both
						// maps, so the maps describe only what the subgraph holds.
						subGraph.deleteStar(newExludeRootId, deletedElements);
						if (idsMap != null || backIdsMap != null)
						{
							for (int j = 0; j < deletedElements.Count; j++)
							{
								GraphElementId deletedElemNewId = ((GraphElement)deletedElements[j]).Id;
								GraphElementId deletedElemId = (GraphElementId)currentBackIdsMap[deletedElemNewId];
								removePair(currentIdsMap, currentBackIdsMap, deletedElemId, deletedElemNewId);
							}
							removePair(currentIdsMap, currentBackIdsMap, excludeRootId, newExludeRootId);
						}
					}
				}
			}
			return subGraph;
		}

		/// <summary>
		/// Removes one old/new pair, the old id from the forward map and the new id from the
		/// reverse map.
		/// </summary>
		private void removePair(IDictionary straightMap, IDictionary reverceMap, object strightKey, object reverseKey)
		{
			straightMap.Remove(strightKey);
			reverceMap.Remove(reverseKey);
		}

		public virtual drawing::Point[] packBoxes(drawing::Size[] sizes, int startOffset, int gap, double areaProportion)
		{
			// Returns the top-left position of each box, indexed like sizes.
			return sizes == null ? null : packBoxesUtil(sizes, startOffset, gap, areaProportion, null);
		}

		public virtual drawing::Point[] packBoxesOnPages(drawing::Size[] sizes, int gap, PrintOptions printOptions)
		{
			if (sizes == null || printOptions == null)
			{
				return null;
			}
			// A zero page height drops the page options, so packing uses proportion 1 with no page
			// fields.
			if (printOptions.PageHeight == 0)
			{
				printOptions = null;
			}
			// The target proportion is page width over page height; an 800 by 600 page gives about
			// 1.33.
			double areaProportion = printOptions != null ? ((double)printOptions.PageWidth / (double)printOptions.PageHeight) : 1f;
			return packBoxesUtil(sizes, 0, gap, areaProportion, printOptions);
		}

		/// <summary>
		/// Greedy row packing: boxes are visited in height order and placed left to right, and a
		/// new row starts once the row's accumulated width passes prLen. prLen is chosen so the
		/// packed block approaches the requested width-to-height proportion.
		/// </summary>
		private drawing::Point[] packBoxesUtil(drawing::Size[] sizes, int startOffset, int gap, double areaProportion, PrintOptions printOptions)
		{
			// Scaling by 0.85 yields more, shorter rows than the raw proportion; a non-positive
			// value falls back to 1.
			areaProportion *= 0.85;
			if (areaProportion <= 0)
			{
				areaProportion = 1f;
			}
			drawing::Point[] result = new drawing::Point[sizes.Length];
			int[] heights = new int[sizes.Length];
			int lineLen = 0;
			int i;
			for (i = 0; i < sizes.Length; i++)
			{
				heights[i] = sizes[i].Height;
				lineLen += sizes[i].Width + gap;
			}
			object[] orderable = new object[sizes.Length];
			for (i = 0; i < sizes.Length; i++)
			{
				orderable[i] = sizes[i];
			}
			// indices lists box positions sorted by height through the shared sorter; the code
			// below reads it as ascending.
			int[] indices = LayoutAccess.UtilManager.Sorter.sort(orderable, heights);
			// Row height estimate: the mean of the first, last and middle heights in sorted order
			// plus gap. Example: heights 10, 20 and 60 with gap 5 give (10 + 60 + 20) / 3 + 5 =
			// 35.
			int prHeight = (sizes[indices[0]].Height + sizes[indices[indices.Length - 1]].Height + sizes[indices[indices.Length / 2]].Height) / 3 + gap;
			// Row count is floor(sqrt(lineLen / (areaProportion * prHeight))), at least 1, and
			// prLen is the total width split over that many rows. Example: lineLen 1200,
			// proportion 0.85, prHeight 35: 1200 / 29.75 ≈ 40.3, sqrt ≈ 6.35, 6 rows, prLen 200.
			int prLen = lineLen / System.Math.Max((int) System.Math.Sqrt(lineLen / (areaProportion * prHeight)), 1);
			drawing::Point pos = System.Drawing.Point.Empty;
			if (printOptions != null)
			{
				pos = new System.Drawing.Point(printOptions.FieldWidth, printOptions.FieldHeight);
			}
			else
			{
				pos = new System.Drawing.Point(startOffset, startOffset);
			}
			int horStrokeWidth = 0;
			int curLineHeight = 0;
			// If the tallest box is over 50 times the shortest, boxes are placed tallest first;
			// otherwise shortest first.
			bool descendingOrder = sizes[indices[indices.Length - 1]].Height > 50 * sizes[indices[0]].Height;
			for (int j = descendingOrder ? indices.Length - 1 : 0; descendingOrder ? (j > -1) : (j < indices.Length);)
			{
				// The width test runs before placing, so a row can end with a box that overshoots
				// prLen. A new row restarts X at startOffset and drops Y below the finished row's
				// tallest box plus gap.
				if (horStrokeWidth > prLen)
				{
					pos.X = startOffset;
					pos.Y += curLineHeight + gap;
					horStrokeWidth = 0;
					curLineHeight = 0;
				}
				int boxInd = indices[j];
				drawing::Size curSize = sizes[boxInd];
				if (printOptions != null)
				{
					// In page mode each axis is pushed out of page margins, and the shifts are
					// counted into the row width and row height.
					horStrokeWidth += validatePositionOnPage(ref pos, curSize, true, printOptions);
					curLineHeight += validatePositionOnPage(ref pos, curSize, false, printOptions);
				}
				result[boxInd] = pos;
				horStrokeWidth += curSize.Width;
				curLineHeight = System.Math.Max(curLineHeight, curSize.Height);
				pos.X += curSize.Width + gap;
				if (descendingOrder)
				{
					j--;
				}
				else
				{
					j++;
				}
			}
			return result;
		}

		/// <summary>
		/// Works on one axis chosen by coordCase. From 0 the axis repeats as field, page, field; a
		/// position inside a field is moved to the field's end and the shift returned. A box that
		/// fits inside the current page returns 0; otherwise the next page is tried. Example: field
		/// 20, page 100, position 110, size 20: the first page ends at 120 and 130 exceeds it, so
		/// the position moves to 160 and 50 is returned.
		/// </summary>
		private int validatePositionOnPage(ref drawing::Point position, drawing::Size size, bool coordCase, PrintOptions printOptions)
		{
			int sizeCoord = com.tormera.modules.nlayout.geometry.BoxInfo.getPointCoordinate(size.Width, size.Height, coordCase);
			int pageCoord = com.tormera.modules.nlayout.geometry.BoxInfo.getPointCoordinate(printOptions.PageWidth, printOptions.PageHeight, coordCase);
			// A box longer than a page stays where it is, because no page could hold it.
			if (sizeCoord > pageCoord)
			{
				return 0;
			}
			int fieldCoord = com.tormera.modules.nlayout.geometry.BoxInfo.getPointCoordinate(printOptions.FieldWidth, printOptions.FieldHeight, coordCase);
			int currentLeftBorder = 0;
			while (true)
			{
				currentLeftBorder += fieldCoord;
				int positionCoord = BoxInfo.getPointCoordinate(position, coordCase);
				if (positionCoord < currentLeftBorder)
				{
					int induceSize = currentLeftBorder - positionCoord;
					BoxInfo.setPointCoordinate(ref position, currentLeftBorder, coordCase);
					return induceSize;
				}
				else
				{
					currentLeftBorder += pageCoord;
					if (positionCoord <= currentLeftBorder && positionCoord + sizeCoord <= currentLeftBorder)
					{
						return 0;
					}
					else
					{
						currentLeftBorder += fieldCoord;
					}
				}
			}
		}

		/// <summary>
		/// The new graph's own id and all its element ids are drawn from one LongIdGenerator,
		/// installed on the graph for later WhiteId calls.
		/// </summary>
		private Graph createGraph()
		{
			IdGenerator idGenerator = new com.tormera.modules.impl.nlayout.identification.LongIdGenerator();
			Graph subGraph = new GraphImpl(idGenerator.WhiteId);
			subGraph.IdGenerator = idGenerator;
			return subGraph;
		}

		/// <summary>
		/// Moves a vertex and all its descendants so the vertex descriptor's corner lands at
		/// newPosition, then refreshes affected edges. Returns the changed vertices and edges, or
		/// null when nothing moves. A target of (0,0) counts as an empty Point and also returns
		/// null.
		/// </summary>
		public virtual GraphSubset moveWithSuccessors(Graph graph, GraphElementId vertexId, drawing::Point newPosition, IList edgesToIgnore)
		{
			if (vertexId == null || newPosition.IsEmpty)
			{
				return null;
			}
			Vertex vertex = graph.getVertex(vertexId);
			if (vertex == null)
			{
				return null;
			}
			int moveX = newPosition.X - vertex.getDescriptor().X;
			int moveY = newPosition.Y - vertex.getDescriptor().Y;
			if (moveX == 0 && moveY == 0)
			{
				return null;
			}
			ArrayList successorList = new System.Collections.ArrayList();
			pickUpSubtreeContent(graph, vertexId, successorList);
			IList involvedEdges = new System.Collections.ArrayList();
			GraphSubset subsetUpdated = new GraphSubsetImpl();
			for (int i = 0; i < successorList.Count; i++)
			{
				Vertex vtx = (Vertex) successorList[i];
				vtx.applyParallelTranslation(moveX, moveY);
				subsetUpdated.addTo(vtx, SUBSET_VERTICES);
				// Removals for edgesToIgnore are applied directly to the list getIncidentEdges
				// returns.
				IList incidentEdges = graph.getIncidentEdges(vtx.Id);
				if (edgesToIgnore != null)
				{
					foreach (object incidentEdge in edgesToIgnore)
					{
						incidentEdges.Remove(incidentEdge);
					}
				}
				foreach (object incidentEdge in incidentEdges)
				{
					if (!involvedEdges.Contains(incidentEdge))
					{
						involvedEdges.Add(incidentEdge);
					}
				}
				subsetUpdated.addAllTo(incidentEdges.GetEnumerator(), SUBSET_EDGES);
			}
			if (edgesToIgnore != null)
			{
				foreach (object edgeToIgnore in edgesToIgnore)
				{
					involvedEdges.Remove(edgeToIgnore);
				}
			}
			// An edge with only its start among the moved vertices has its start refreshed, with
			// only its end its end refreshed, and with both ends it is shifted whole.
			// CascadeUpdater then records dependents of each edge into subsetUpdated.
			for (int i = 0; i < involvedEdges.Count; i++)
			{
				Edge edge = (Edge) involvedEdges[i];
				bool startIncl = subsetUpdated.contains(edge.getStart().Id, SUBSET_VERTICES);
				bool endIncl = subsetUpdated.contains(edge.getEnd().Id, SUBSET_VERTICES);
				if (startIncl && !endIncl)
				{
					edge.updateStart();
				}
				else if ((!startIncl) && endIncl)
				{
					edge.updateEnd();
				}
				else if (startIncl)
				{
					if (endIncl)
					{
						edge.applyParallelTranslation(moveX, moveY);
					}
				}
				CascadeUpdater.update(edge, null, subsetUpdated);
			}
			return subsetUpdated;
		}
		/// <summary>
		/// Shifts a vertex subtree and the edges lying wholly inside it by the offsets, recording
		/// them in update when one is given. Edges with one end outside are neither moved nor
		/// refreshed here.
		/// </summary>
		public virtual void moveWithSuccessors(GraphElementId vertexId, Graph graph, int shiftX, int shiftY, GraphSubset update)
		{
			if (shiftX == 0 && shiftY == 0)
			{
				return;
			}
			ArrayList successors = new System.Collections.ArrayList();
			IList edges = new System.Collections.ArrayList();
			pickUpSubtreeContent(graph, vertexId, successors);
			pickUpEdges(graph, successors, edges);
			for (int i = 0; i < successors.Count; i++)
			{
				Vertex cur = (Vertex) successors[i];
				cur.applyParallelTranslation(shiftX, shiftY);
				if (update != null)
				{
					update.addTo(cur, SUBSET_VERTICES);
				}
			}
			for (int i = 0; i < edges.Count; i++)
			{
				Edge cur = (Edge) edges[i];
				cur.applyParallelTranslation(shiftX, shiftY);
				if (update != null)
				{
					update.addTo(cur, SUBSET_EDGES);
				}
			}
		}

		/// <summary>
		/// Breadth-first: the list grows while it is scanned, so each vertex's children are
		/// appended after it and scanned in turn, and the root comes first.
		/// </summary>
		public virtual void pickUpSubtreeContent(Graph graph, GraphElementId rootId, ArrayList successors)
		{
			if (graph == null || rootId == null || successors == null)
			{
				return;
			}
			Vertex root = graph.getVertex(rootId);
			if (root == null)
			{
				return;
			}
			successors.Add(root);
			for (int i = 0; i < successors.Count; i++)
			{
				Vertex parent = (Vertex) successors[i];
				successors.AddRange(graph.getChildren(parent.Id));
			}
		}

		/// <summary>
		/// Uses edges as a work queue seeded with the vertices. An incoming edge is admitted when
		/// its start is already in ids, an outgoing one when its end is. Admitted edges are scanned
		/// too, so edges attached to them join. The vertex seeds are then removed from the front,
		/// leaving only edges. ids is a Hashtable used as a set.
		/// </summary>
		private void pickUpEdges(Graph graph, IList vertices, IList edges)
		{
			edges.Clear();
			System.Collections.Hashtable ids = new System.Collections.Hashtable();
			for (int i = 0; i < vertices.Count; i++)
			{
				GraphElement elem = (GraphElement) vertices[i];
				edges.Add(elem);
				ids[elem.Id] = null;
			}
			for (int i = 0; i < edges.Count; i++)
			{
				GraphElement elem = (GraphElement) edges[i];
				IList incoming = graph.getIncomingEdges(elem.Id);
				for (int j = 0; j < incoming.Count; j++)
				{
					Edge edge = (Edge) incoming[j];
					if ((!ids.ContainsKey(edge.Id)) && ids.ContainsKey(edge.getStart().Id))
					{
						edges.Add(edge);
						ids[edge.Id] = null;
					}
				}
				IList outgoing = graph.getOutgoingEdges(elem.Id);
				for (int j = 0; j < outgoing.Count; j++)
				{
					Edge edge = (Edge) outgoing[j];
					if ((!ids.ContainsKey(edge.Id)) && ids.ContainsKey(edge.getEnd().Id))
					{
						edges.Add(edge);
						ids[edge.Id] = null;
					}
				}
			}
			for (int i = 0; i < vertices.Count; i++)
			{
				edges.RemoveAt(0);
			}
		}
		/// <summary>
		/// Keeps elements whose parent id compares equal to parentId; returns null rather than an
		/// empty list when none match.
		/// </summary>
		public virtual IList pickUpSpecifiedChildren(IEnumerator searchScope, GraphElementId parentId)
		{
			if (parentId == null || searchScope == null)
			{
				return null;
			}
			IList result = null;
			while (searchScope.MoveNext())
			{
				GraphElement elem = (GraphElement) searchScope.Current;
				GraphElementId presumedParent = getElementId(elem.getParent());
				if (parentId.CompareTo(presumedParent) == 0)
				{
					if (result == null)
					{
						result = new System.Collections.ArrayList();
					}
					result.Add(elem);
				}
			}
			return result;
		}
		public virtual void applyParallelTranslation(ICollection elementsToMove, int moveX, int moveY)
		{
			if (elementsToMove == null)
			{
				return;
			}
			foreach (GraphElement elem in elementsToMove)
			{
				elem.applyParallelTranslation(moveX, moveY);
			}
		}
		/// <summary>
		/// Vertex infos are shifted through their descriptor and edge infos by shifting their body
		/// points; other objects are skipped.
		/// </summary>
		public virtual void applyParallelTranslationForInfos(IEnumerator elementInfosToMove, int moveX, int moveY)
		{
			if (elementInfosToMove == null)
			{
				return;
			}
			while (elementInfosToMove.MoveNext())
			{
				object cur = elementInfosToMove.Current;
				if (cur is VertexInfo)
				{
					VertexImpl.applyParallelTranslation((VertexDescriptor)((VertexInfo) cur), moveX, moveY);
				}
				else if (cur is EdgeInfo)
				{
					com.tormera.modules.impl.nlayout.graph.edge.SimpleEdgeBodyImpl.applyParallelTranslation((IList)((EdgeInfo) cur).Body, moveX, moveY);
				}
			}
		}
		/// <summary>
		/// Shifts the given elements, the subtree under each vertex, and every edge whose two ends
		/// are already in the set. Returns updated, which stays null when the caller passes none,
		/// and null on early exit.
		/// </summary>
		public virtual GraphSubset applyParallelTranslationRecursively(IEnumerator elementsToMove, int moveX, int moveY, Graph parentGraph, GraphSubset updated)
		{
			if (parentGraph == null || elementsToMove == null || (moveX == 0 && moveY == 0))
			{
				return null;
			}
			ArrayList successors = new System.Collections.ArrayList();
			while (elementsToMove.MoveNext())
			{
				GraphElement movableElement = (GraphElement) elementsToMove.Current;
				GraphElementId elementId = movableElement.Id;
				// Ids that are not edges in the graph are treated as vertex roots.
				if (parentGraph.containsEdge(elementId))
				{
					successors.Add(movableElement);
				}
				else
				{
					pickUpSubtreeContent(parentGraph, elementId, successors);
				}
			}
			// The edge sweep repeats until a full pass adds nothing, because an edge may attach to
			// another edge admitted later in the same pass.
			bool still = true;
			while (still)
			{
				still = false;
				IEnumerator iter = parentGraph.edges().GetEnumerator();
				while (iter.MoveNext())
				{
					Edge edge = (Edge) iter.Current;
					if ((!successors.Contains(edge)) && (successors.Contains(edge.getStart())) && (successors.Contains(edge.getEnd())))
					{
						still = true;
						successors.Add(edge);
					}
				}
			}
			for (int i = 0; i < successors.Count; i++)
			{
				GraphElement elem = (GraphElement) successors[i];
				elem.applyParallelTranslation(moveX, moveY);
				if (updated != null)
				{
					updated.addTo(elem, SUBSET_ALL);
				}
			}
			return updated;
		}

		/// <summary>
		/// Copies every vertex and edge into a new graph with fresh ids. Vertices are created in
		/// one pass and parents wired in a second, so a child listed before its parent still finds
		/// it. The second pass and the edge loop read nativeToCopyIdsMap, so copying needs that map
		/// to be supplied.
		/// </summary>
		public virtual Graph copyGraph(Graph graphToCopy, IDictionary nativeToCopyIdsMap, IDictionary copyToNativeIdsMap, bool copyDataRefs, bool copyCompundShapes)
		{
			IdGenerator generator = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
			GraphImpl graphCopy = new GraphImpl(generator.WhiteId);
			graphCopy.IdGenerator = generator;
			if (nativeToCopyIdsMap != null)
			{
				nativeToCopyIdsMap[graphToCopy.Id] = graphCopy.Id;
			}
			if (copyToNativeIdsMap != null)
			{
				copyToNativeIdsMap[graphCopy.Id] = graphToCopy.Id;
			}
			IEnumerator makar = graphToCopy.vertices().GetEnumerator();
			while (makar.MoveNext())
			{
				Vertex vertex = (Vertex) makar.Current;
				GraphElementId vertexId = generator.WhiteId;
				Vertex newVertex = copyVertex(vertex, vertexId, copyDataRefs, copyCompundShapes);
				graphCopy.addVertex(newVertex);
				if (nativeToCopyIdsMap != null)
				{
					nativeToCopyIdsMap[vertex.Id] = newVertex.Id;
				}
				if (copyToNativeIdsMap != null)
				{
					copyToNativeIdsMap[newVertex.Id] = vertex.Id;
				}
			}
			makar = graphToCopy.vertices().GetEnumerator();
			while (makar.MoveNext())
			{
				Vertex vertex = (Vertex) makar.Current;
				Vertex newVertex = graphCopy.getVertex((GraphElementId)nativeToCopyIdsMap[vertex.Id]);
				Vertex parentVertex = vertex.getParent();
				if (parentVertex == null)
				{
					// A parentless vertex is attached to the copy graph itself, which then serves
					// as the top parent.
					newVertex.setParent(graphCopy);
				}
				else
				{
					Vertex newParentVertex = graphCopy.getVertex((GraphElementId)nativeToCopyIdsMap[parentVertex.Id]);
					newVertex.setParent(newParentVertex);
				}
				graphCopy.addVertex(newVertex);
			}
			IList edges = new System.Collections.ArrayList();
			((ArrayList) edges).AddRange(graphToCopy.edges());
			// Edges are handled as a queue. An edge whose start or end has no copy yet, as when it
			// is attached to an uncopied edge, is sent to the back and retried. Example: in [e1,
			// e2] with e1 starting on e2, e1 is requeued, e2 is copied, then e1 resolves.
			while (edges.Count != 0)
			{
				Edge edge = (Edge) edges[0];
				edges.Remove(edge);
				GraphElement startElement = graphCopy.getElement((GraphElementId)nativeToCopyIdsMap[edge.getStart().Id]);
				GraphElement endElement = graphCopy.getElement((GraphElementId)nativeToCopyIdsMap[edge.getEnd().Id]);
				Vertex parentVertex = graphCopy.getVertex((GraphElementId)nativeToCopyIdsMap[edge.getParent().Id]);
				GraphElementId edgeId = generator.WhiteId;
				if (startElement == null || endElement == null)
				{
					edges.Add(edge);
					continue;
				}
				Edge newEdge = copyEdge(edge, edgeId, copyDataRefs, startElement, endElement, parentVertex);
				graphCopy.addEdge(newEdge);
				if (nativeToCopyIdsMap != null)
				{
					nativeToCopyIdsMap[edge.Id] = newEdge.Id;
				}
				if (copyToNativeIdsMap != null)
				{
					copyToNativeIdsMap[newEdge.Id] = edge.Id;
				}
			}
			return graphCopy;
		}

		/// <summary>
		/// Without compound shapes, the source descriptor's Area is nulled around readFrom so it is
		/// not carried over, then restored; the source is altered for that span. Data is shared by
		/// reference only when copyDataRef is set.
		/// </summary>
		private Vertex copyVertex(Vertex vertexToCopy, GraphElementId newVertexId, bool copyDataRef, bool copyCompoundShapes)
		{
			Vertex newVertex = new VertexImpl(newVertexId);
			Shape tempArea = null;
			if (!copyCompoundShapes)
			{
				tempArea = vertexToCopy.getDescriptor().Area;
				vertexToCopy.getDescriptor().Area = null;
			}
			newVertex.getDescriptor().readFrom(vertexToCopy.getDescriptor());
			if (copyDataRef)
			{
				newVertex.Data = vertexToCopy.Data;
			}
			if (!copyCompoundShapes)
			{
				vertexToCopy.getDescriptor().Area = tempArea;
			}
			return newVertex;
		}
		private Edge copyEdge(Edge edgeToCopy, GraphElementId newEdgeId, bool copyDataRef, GraphElement startElement, GraphElement endElement, Vertex parent)
		{
			// The body is taken through StructureCopy before the edge is built and applied with
			// reset after readFrom, so readFrom does not decide the final body.
			IList edgeBody = edgeToCopy.Body.StructureCopy;
			Edge newEdge = new EdgeImpl(newEdgeId, startElement, endElement, edgeToCopy.getDescriptor().Constraints.Copy, null);
			newEdge.getDescriptor().readFrom(edgeToCopy.getDescriptor());
			newEdge.Body.reset(edgeBody);
			newEdge.Labels = edgeToCopy.LabelsCopy;
			newEdge.setParent(parent);
			if (copyDataRef)
			{
				newEdge.Data = edgeToCopy.Data;
			}
			return newEdge;
		}

		/// <summary>
		/// Console demo: builds a parent and a child vertex info and lists them parent then child.
		/// It runs orderVertices through the shared util manager in info mode and prints the list
		/// before and after to standard error.
		/// </summary>
		[STAThread]
		public static void Main(string[] s)
		{
			IdGenerator gen = new com.tormera.modules.impl.nlayout.identification.LongIdGenerator();
			Graph graph = new GraphImpl(gen.WhiteId);
			graph.IdGenerator = gen;
			VertexImpl.VertexInfoImpl child = new VertexImpl.VertexInfoImpl(gen.WhiteId);
			VertexImpl.VertexInfoImpl parent = new VertexImpl.VertexInfoImpl(gen.WhiteId);
			Console.Error.WriteLine("parent.getId() = " + parent.Id);
			Console.Error.WriteLine("child.getId() = " + child.Id);
			child.ParentId = parent.Id;
			IList list = new System.Collections.ArrayList();
			list.Add(parent);
			list.Add(child);
			Console.Error.WriteLine("[in]" + CollectionUtil.printList(list, com.tormera.modules.impl.nlayout.util.ObjectPrinter.IdedElementPrinter.Printer));
			LayoutAccess.UtilManager.GraphUtil.orderVertices(list, true);
			Console.Error.WriteLine("-->" + CollectionUtil.printList(list, com.tormera.modules.impl.nlayout.util.ObjectPrinter.IdedElementPrinter.Printer));
		}

		/// <summary>
		/// Lazy id-to-element adapter. The constructor resets the source enumerator, while its own
		/// Reset does nothing, so one adapter is walked once.
		/// </summary>
		private class ElementByIdIterator : IEnumerator
		{
			private System.Collections.IEnumerator elementIds;
			private Graph parentGraph;
			public ElementByIdIterator(System.Collections.IEnumerator elementIds, Graph parentGraph)
			{
				elementIds.Reset();
				this.elementIds = elementIds;
				this.parentGraph = parentGraph;
			}
			public virtual object Current
			{
				get
				{
					return parentGraph.getElement((GraphElementId)elementIds.Current);
				}
			}
			public virtual bool MoveNext()
			{
				return elementIds.MoveNext();
			}
			public virtual void Reset()
			{
			}
		}
		/// <summary>
		/// Yields the Id of each element in the source; Reset does nothing, so it is walked once.
		/// </summary>
		private class ElementIdIterator : IEnumerator
		{
			private System.Collections.IEnumerator elements;
			public ElementIdIterator(System.Collections.IEnumerator elements)
			{
				elements.Reset();
				this.elements = elements;
			}
			public virtual object Current
			{
				get
				{
					return ((GraphElement) elements.Current).Id;
				}
			}
			public virtual bool MoveNext()
			{
				return elements.MoveNext();
			}
			public virtual void Reset()
			{
			}
		}
		/// <summary>
		/// Same as ElementIdIterator but reads ids from descriptors.
		/// </summary>
		private class DescriptorIdIterator : IEnumerator
		{
			private System.Collections.IEnumerator elements;
			public DescriptorIdIterator(System.Collections.IEnumerator elements)
			{
				elements.Reset();
				this.elements = elements;
			}
			public virtual object Current
			{
				get
				{
					return ((GraphElementDescriptor) elements.Current).Id;
				}
			}
			public virtual bool MoveNext()
			{
				return elements.MoveNext();
			}
			public virtual void Reset()
			{
			}
		}
	}
}
