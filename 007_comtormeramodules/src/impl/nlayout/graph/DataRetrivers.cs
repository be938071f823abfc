/*
 * Supplies shared, stateless objects that read an identifier from a graph object, either its own
 * Id or its parent's Id, through the common DataRetriever call retrieveData(object). The
 * DataRetrivers struct builds one instance of each retriever in its static constructor and exposes
 * them as static fields, so callers reuse them instead of constructing their own. Each retriever
 * returns null for null input and casts any other input to the type it expects.
 */
using com.tormera.modules.impl.nlayout.graph.edge;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Title: DataRetrivers.
	/// Description Contains basic {@link DataRetriever} implementations.
	/// </summary>
    public struct DataRetrivers
    {
        /// <summary>
        /// These fields are public and writable, so any caller can replace a shared retriever for
        /// every other user.
        /// </summary>
        public static DataRetriever ourElementIdRetriever;
        public static DataRetriever ourDescriptorIdRetriever;
        public static DataRetriever ourElementParentIdRetriever;
        public static DataRetriever ourDescriptorParentIdRetriever;

        static DataRetrivers()
        {
            ourElementIdRetriever = new ElementIdRetriever();
            ourDescriptorIdRetriever = new DescriptorIdRetriever();
            ourElementParentIdRetriever = new ElementParentIdRetriever();
            ourDescriptorParentIdRetriever = new DescriptorParentIdRetriever();
        }
    }

    public class ElementIdRetriever : DataRetriever
    {
        public virtual object retrieveData(object objectus)
        {
            if (objectus != null)
            {
                // A non-null argument that is not a GraphElement throws InvalidCastException here
                // rather than returning null.
                return ((com.tormera.modules.nlayout.graph.GraphElement)objectus).Id;
            }
            return null;
        }
    }

    public class DescriptorIdRetriever : DataRetriever
    {
        public virtual object retrieveData(object objectus)
        {
            if (objectus != null)
            {
                return ((GraphElementDescriptor)objectus).Id;
            }
            return null;
        }
    }

    public class ElementParentIdRetriever : DataRetriever
    {
        public virtual object retrieveData(object objectus)
        {
            if (objectus == null)
            {
                return null;
            }
            // A null result has two causes: a null argument, or an element with no parent vertex.
            Vertex parent = ((com.tormera.modules.nlayout.graph.GraphElement)objectus).getParent();
            if (parent != null)
            {
                return parent.Id;
            }
            return null;
        }
    }

    public class DescriptorParentIdRetriever : DataRetriever
    {
        public virtual object retrieveData(object objectus)
        {
            if (objectus != null)
            {
                // Unlike the other retrievers, this one takes the parent Id already stored on the
                // GraphElementInfo descriptor instead of looking up a parent object.
                return ((GraphElementInfo)objectus).ParentId;
            }
            return null;
        }
    }
}
