/*
 * Holds one vertex's place in the pithy graph: the base record's edge lists, plus a list of
 * neighbouring vertices and a list of direct children. Both lists are created lazily on the first
 * add.
 */
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.impl.nlayout.util;
using System.Text;
namespace com.tormera.modules.impl.nlayout.graph.structure.impl.pithy
{
    public class PithyVertex:PithyElement
    {
        /// <summary> all vertices incident with this vertex
        /// </summary>
        protected internal ArrayList myIncidentVertices;

        /// <summary> direct children of this vertex
        /// </summary>
        protected internal ArrayList myDirectChildren;

        public virtual IList Neighbours
        {
            get
            {
                // Neighbours and Children pass the field through getNonNullList, while
                // NeighboursList and ChildrenList give the raw fields, which are null until the
                // first add and again after a clear.
                return CollectionUtil.getNonNullList(myIncidentVertices);
            }
        }

        public virtual IList Children
        {
            get
            {
                return CollectionUtil.getNonNullList(myDirectChildren);
            }
        }
        
        public virtual IList NeighboursList
        {
            get
            {
                return myIncidentVertices;
            }
        }

        public virtual IList ChildrenList
        {
            get
            {
                return myDirectChildren;
            }
        }

        public override bool isVertex()
        {
            return true;
        }

        public PithyVertex()
            : base()
        {
        }

        public PithyVertex(Vertex vertex)
            : base(vertex)
        {
        }

        /// <summary>
        /// Get graph element represented by this vertix
        /// </summary>
        public virtual Vertex getVertex()
        {
            return (Vertex)myElement;
        }
        public virtual void addNeighbour(Vertex vert)
        {
            if (myIncidentVertices == null)
                myIncidentVertices = new ArrayList();
            // A vertex already present is skipped, so parallel edges leave a single neighbour
            // entry.
            if (!myIncidentVertices.Contains(vert))
                myIncidentVertices.Add(vert);
        }

        public virtual void addChild(Vertex vertex)
        {
            if (vertex == null)
                return;
            if (myDirectChildren == null)
                myDirectChildren = new ArrayList();
            // No duplicate check here, so adding the same child twice lists it twice; null is
            // ignored above.
            myDirectChildren.Add(vertex);
        }

        public virtual void removeNeighbour(Vertex vert)
        {
            // Expects an addNeighbour since the last clear, because the list exists only after
            // one.
            myIncidentVertices.Remove(vert);
        }

        public virtual void removeChild(Vertex vertex)
        {
            // Expects an addChild since the last clear, for the same lazy-creation reason.
            myDirectChildren.Remove(vertex);
        }

        public virtual void clearNeighbours()
        {
            // Setting null rather than emptying means the next add builds a fresh list.
            myIncidentVertices = null;
        }

        public virtual void clearChildren()
        {
            myDirectChildren = null;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append(base.ToString());
            str.Append("} v_inc{");
            str.Append(CollectionUtil.printList(Neighbours, ObjectPrinter.IdedElementPrinter.Printer));
            str.Append("} children{");
            str.Append(CollectionUtil.printList(Children, ObjectPrinter.IdedElementPrinter.Printer));
            str.Append("}");
            return str.ToString();
        }
    }
}
