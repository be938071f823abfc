/*
 * Holds a graph element together with lists of its incoming and outgoing edges, each created on
 * its first add and set back to null by the clear methods. IncomingEdges and OutgoingEdges give
 * non-null lists through CollectionUtil, while IncomingEdgesList and OutGoingEdgesList return the
 * raw fields, which can be null. Subclasses state whether the element is a vertex.
 */
using System.Collections;

using com.tormera.modules.impl.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph.structure.impl.pithy
{


    using Edge = global::com.tormera.modules.nlayout.graph.Edge;
    using GraphElement = global::com.tormera.modules.nlayout.graph.GraphElement;

    public abstract class PithyElement
    {
        /// <summary> all incoming edges of <code>this</code> </summary> 
        protected internal System.Collections.ArrayList myIncomingEdges;
        /// <summary> all outgoing edges of <code>this</code> </summary> 
        protected internal System.Collections.ArrayList myOutgoingEdges;

        /// <summary> can be either vertex or edge </summary> 
        protected internal GraphElement myElement;

        public abstract bool isVertex();

        public virtual GraphElement Element
        {
            get
            {
                return this.myElement;
            }

            set
            {
                this.myElement = value;
            }
        }

        public virtual System.Collections.IList IncomingEdges
        {
            get
            {
                return CollectionUtil.getNonNullList(myIncomingEdges);
            }
        }

        public virtual System.Collections.IList OutgoingEdges
        {
            get
            {
                return CollectionUtil.getNonNullList(myOutgoingEdges);
            }
        }

        /// <summary>
        /// Outgoing edges come first, then each incoming edge is moved to the end, so an edge in
        /// both lists appears once: out [a,b] and in [a] give [b,a].
        /// </summary>
        public virtual System.Collections.ArrayList IncidentEdges
        {
            get
            {
                // Both lists null or empty returns CollectionUtil.EMPTY_LIST rather than a new
                // list.
                if (CollectionUtil.listIsEmpty(myIncomingEdges) && CollectionUtil.listIsEmpty(myOutgoingEdges))
                {
                    return CollectionUtil.EMPTY_LIST;
                }

                System.Collections.ArrayList res = new System.Collections.ArrayList();
                if (myOutgoingEdges != null)
                {
                    res.AddRange(myOutgoingEdges);
                }
                if (myIncomingEdges != null)
                {
                    for (System.Collections.IEnumerator iter = myIncomingEdges.GetEnumerator(); iter.MoveNext();)
                    {
                        object currentEdge = iter.Current;
                        res.Remove(currentEdge);
                        res.Add(currentEdge);
                    }
                }
                return res;
            }

        }

        public virtual System.Collections.IList IncomingEdgesList
        {
            get
            {
                // Unlike IncomingEdges this can return null, before any incoming edge was added or
                // after clearIncomingEdges.
                return myIncomingEdges;
            }
        }

        public virtual System.Collections.IList OutGoingEdgesList
        {
            get
            {
                return myOutgoingEdges;
            }
        }


        public PithyElement()
        {
        }

        public PithyElement(GraphElement element)
        {
            myElement = element;
        }

        public virtual void addIncomingEdge(Edge edge)
        {
            if (myIncomingEdges == null)
            {
                myIncomingEdges = new System.Collections.ArrayList();
            }
            // No duplicate check: adding the same edge twice stores it twice.
            myIncomingEdges.Add(edge);
        }

        public virtual void addOutgoingEdge(Edge edge)
        {
            if (myOutgoingEdges == null)
            {
                myOutgoingEdges = new System.Collections.ArrayList();
            }
            myOutgoingEdges.Add(edge);
        }

        public virtual void removeIncomingEdge(Edge edge)
        {
            if (myIncomingEdges != null)
            {
                // ArrayList.Remove drops only the first matching occurrence and does nothing if
                // the edge is absent.
                myIncomingEdges.Remove(edge);
            }
        }

        public virtual void removeOutgoingEdge(Edge edge)
        {
            if (myOutgoingEdges != null)
            {
                myOutgoingEdges.Remove(edge);
            }
        }

        public virtual void clearIncomingEdges()
        {
            // The field is replaced with null rather than emptied, so a list obtained earlier
            // through IncomingEdgesList keeps its edges.
            myIncomingEdges = null;
        }

        public virtual void clearOutgouingEdges()
        {
            myOutgoingEdges = null;
        }

        public override System.String ToString()
        {
            // The output ends without a closing brace after the outgoing list; PithyEdge appends
            // it.
            System.Text.StringBuilder res = new System.Text.StringBuilder();
            res.Append("e_in{");
            res.Append(CollectionUtil.printList(IncomingEdges, ObjectPrinter.IdedElementPrinter.Printer));
            res.Append("} e_out{");
            res.Append(CollectionUtil.printList(OutgoingEdges, ObjectPrinter.IdedElementPrinter.Printer));
            return res.ToString();
        }
    }
}
