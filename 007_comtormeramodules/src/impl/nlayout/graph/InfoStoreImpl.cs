/*
 * Keeps vertex and edge info objects in two hashtables keyed by each info's Id, each created only
 * on its first add, so a later add with the same Id replaces the earlier entry. Until a table
 * exists, every reader treats it as empty: counts return 0, contains checks return false, and the
 * collection getters return the empty list or iterator from CollectionUtil. The hierarchy
 * enumerator copies the vertex infos into a new list and has the graph utility order that copy, so
 * the stored table is never reordered.
 */
using System.Collections;

using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;

namespace com.tormera.modules.impl.nlayout.graph
{

    public class InfoStoreImpl : InfoStore
    {
        #region fields

        /// <summary>
        /// Maps a vertex Id to its VertexInfo; stays null until the first addVertexInfo call with a
        /// non-null info.
        /// </summary>
        private IDictionary myVerticesInfos;
        private IDictionary myEdgesInfos;

        #endregion

        #region properties

        public virtual System.Collections.IEnumerator VerticesInfosAccordingToHierarchy
        {
            get
            {
                if (myVerticesInfos == null)
                {
                    return CollectionUtil.EMPTY_ITERATOR;
                }
                // The values are copied into a fresh list so that ordering them leaves the
                // hashtable alone; res is what gets enumerated, so the order set by orderVertices
                // is the order returned.
                System.Collections.ArrayList res = new System.Collections.ArrayList(myVerticesInfos.Count);
                res.AddRange(myVerticesInfos.Values);
                com.tormera.modules.nlayout.LayoutAccess.UtilManager.GraphUtil.orderVertices(res, true);
                return res.GetEnumerator();
            }
        }

        #endregion

        #region methods

        public virtual void addVertexInfo(VertexInfo vertexInfo)
        {
            if (vertexInfo == null)
            {
                return;
            }
            if (myVerticesInfos == null)
            {
                myVerticesInfos = new System.Collections.Hashtable();
            }
            // The table is created even when the Id turns out to be null, so an info with a null
            // Id is dropped but the store then has an empty table rather than null.
            object vertexId = vertexInfo.Id;
            if (vertexId != null)
            {
                // The indexer overwrites any info already stored under an equal Id instead of
                // throwing as Hashtable.Add would.
                myVerticesInfos[vertexId] = vertexInfo;
            }
        }

        public virtual void addEdgeInfo(EdgeInfo edgeInfo)
        {
            if (edgeInfo == null)
            {
                return;
            }
            if (myEdgesInfos == null)
            {
                myEdgesInfos = new System.Collections.Hashtable();
            }
            object edgeId = edgeInfo.Id;
            if (edgeId != null)
            {
                myEdgesInfos[edgeId] = edgeInfo;
            }
        }

        public virtual void removeVertexInfo(GraphElementId vertexId)
        {
            if (myVerticesInfos == null)
            {
                return;
            }
            // Hashtable.Remove does nothing for an absent key; a null vertexId throws
            // ArgumentNullException once the table exists.
            myVerticesInfos.Remove(vertexId);
        }

        public virtual void removeEdgeInfo(GraphElementId edgeId)
        {
            if (myEdgesInfos == null)
            {
                return;
            }
            myEdgesInfos.Remove(edgeId);
        }

        public virtual System.Collections.ICollection vertexInfos()
        {
            if (myVerticesInfos != null)
            {
                // Returns the table's live Values collection, so infos added or removed later show
                // up through it.
                return myVerticesInfos.Values;
            }
            return CollectionUtil.EMPTY_LIST;
        }

        public virtual System.Collections.ICollection edgeInfos()
        {
            if (myEdgesInfos != null)
            {
                return myEdgesInfos.Values;
            }
            return CollectionUtil.EMPTY_LIST;
        }

        public virtual bool thereIsNoEdgeInfo()
        {
            // True both before any edge info was added and after all of them were removed.
            return myEdgesInfos == null || myEdgesInfos.Count == 0;
        }

        public virtual bool thereIsNoVertexInfo()
        {
            return myVerticesInfos == null || myVerticesInfos.Count == 0;
        }

        public virtual bool containsInfoForVertex(GraphElementId vertexId)
        {
            // Hashtable.Contains throws on a null key, but only once the table exists; before that
            // the null check returns false first.
            return myVerticesInfos != null && myVerticesInfos.Contains(vertexId);
        }

        public virtual bool containsInfoForEdge(GraphElementId edgeId)
        {
            return myEdgesInfos != null && myEdgesInfos.Contains(edgeId);
        }

        public virtual int verticesAmount()
        {
            if (myVerticesInfos != null)
            {
                return myVerticesInfos.Count;
            }
            else
            {
                return 0;
            }
        }

        public virtual int edgesAmount()
        {
            if (myEdgesInfos != null)
            {
                return myEdgesInfos.Count;
            }
            else
            {
                return 0;
            }
        }

        public override System.String ToString()
        {
            System.Text.StringBuilder res = new System.Text.StringBuilder();
            res.Append("info store: \n\tvertices infos:\n");
            // The entry printing attributes are set before either printMap call, so both maps are
            // printed with the same separators.
            CollectionUtil.setMapEntryPrintingAttributes("\n\t", ":", "");
            ObjectPrinter idedPrinter = ObjectPrinter.IdedElementPrinter.Printer;
            ObjectPrinter defPrinter = ObjectPrinter.DefaultPrinter.Printer;
            res.Append(CollectionUtil.printMap(myVerticesInfos, idedPrinter, defPrinter));
            res.Append("\n\tedges infos:\n");
            res.Append(CollectionUtil.printMap(myEdgesInfos, idedPrinter, defPrinter));
            return res.ToString();
        }

        #endregion

    }
}
