/*
 * Maps each factory request to a concrete implementation class, so callers get graphs, vertices,
 * edges, edge segments, labels, descriptors, trees and forests without naming those classes. Most
 * methods just call a constructor. The short createEdge overload forwards to the full one. The
 * positioned createVertexInfo sets position and size after construction. createShape is the one
 * method that delegates to a service looked up at run time.
 */
using System; using System.Collections;
using System.Drawing;
using com.tormera.modules.impl.nlayout.graph.edge;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Title: GraphElementFactoryImpl.
	/// Description Factory of graph elements and their descriptors.
	/// </summary>
	public class GraphElementFactoryImpl : GraphElementFactory
	{

        /// <summary>
        /// creates new Instance of the Vertex with specified <code>Id</code>
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Instance of the Vertex with specified <code>id</code></returns>
        public virtual Vertex createVertex(GraphElementId id)
        {
            return new VertexImpl(id);
        }

        public virtual Vertex createVertex(GraphElementId id, Point position, Size size)
        {
            return new VertexImpl(id, position, size);
        }

        public virtual ConstraintSet createVertexConstraints()
        {
            // Vertex constraints come from the nested VertexImpl.ConstraintsImpl, so they are
            // separate from the edge constraints that createEdgeConstraints returns.
            return new VertexImpl.ConstraintsImpl();
        }

        public virtual Edge createEdge(GraphElementId id, GraphElement start, GraphElement end)
        {
            // Passing null for the constraints and the body structure leaves EdgeImpl to handle a
            // missing constraint set and body.
            return createEdge(id, start, end, null, null);
        }

        public virtual Edge createEdge(GraphElementId id, GraphElement start, GraphElement end, ConstraintSet constraints, ArrayList bodyStructure)
        {
            return new EdgeImpl(id, start, end, constraints, bodyStructure);
        }

        public virtual ConstraintSet createEdgeConstraints()
        {
            return new EdgeImpl.ConstraintsImpl();
        }

        public virtual com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine createEdgeSegmentLine()
        {
            // The parameterless segment and box creators return empty objects that the caller must
            // fill in.
            return new edge.EdgeSegmentLineImpl();
        }

        public virtual com.tormera.modules.nlayout.graph.edge.EdgeSegmentLine createEdgeSegmentLine(Point outPoint, Point inPoint)
        {
            return new edge.EdgeSegmentLineImpl(outPoint, inPoint);
        }

        public virtual com.tormera.modules.nlayout.graph.edge.EdgeSegmentRotatedBox createEdgeSegmentRotatedBox()
        {
            return new edge.EdgeSegmentRotatedBoxImpl();
        }

        public virtual com.tormera.modules.nlayout.graph.edge.EdgeSegmentStableBox createEdgeSegmentStableBox()
        {
            return new edge.EdgeSegmentStableBoxImpl();
        }

        public virtual com.tormera.modules.nlayout.graph.edge.BoxAttachPermission createBoxAttachPermission()
        {
            return new edge.BoxAttachPermissionImpl();
        }

        public virtual com.tormera.modules.nlayout.graph.edge.Label createEdgeLabel(Point position, Size size)
        {
            return new LabelImpl(position, size);
        }


        public virtual VertexInfo createVertexInfo(GraphElementId vertexId)
        {
            return new VertexImpl.VertexInfoImpl(vertexId);
        }

        public virtual VertexInfo createVertexInfo(GraphElementId vertexId, Point position, Size size)
        {
            // VertexInfoImpl has only an Id constructor, so position and size are set through
            // setters before the info is returned.
            VertexImpl.VertexInfoImpl result = new VertexImpl.VertexInfoImpl(vertexId);
            result.setPosition(position);
            result.setSize(size);
            return result;
        }

        public virtual EdgeInfo createEdgeInfo(GraphElementId edgeId)
        {
            return new EdgeImpl.EdgeInfoImpl(edgeId);
        }

        public virtual EdgeInfo createEdgeInfo(GraphElementId edgeId, GraphElementId startId, GraphElementId endId)
        {
            // The overload without endpoint Ids returns an edge info that only carries its own Id.
            return new EdgeImpl.EdgeInfoImpl(edgeId, startId, endId);
        }

        public virtual com.tormera.modules.nlayout.graph.edge.LabelDescriptor createLabelInfo()
        {
            return new LabelImpl.DescriptorImpl();
        }

        public virtual InfoStore createInfoStore()
        {
            return new InfoStoreImpl();
        }

        public virtual Shape createShape(object areaObject)
        {
            // The ShapeCreator is fetched from the service manager on every call, so a newly
            // registered implementation takes effect immediately. The cast throws if the
            // registered object is not a ShapeCreator.
            ShapeCreator creator = (ShapeCreator)LayoutAccess.ServiceManager.getImplementation(typeof(ShapeCreator));
            return creator.createShape(areaObject);
        }

        public virtual Graph createGraph(GraphElementId id)
        {
            return new GraphImpl(id);
        }

        public virtual Graph createGraph(GraphElementId id, Point position, Size size)
        {
            // Mirrors createVertex: the graph gets an initial position and size, while
            // createGraph(id) leaves them to GraphImpl's defaults.
            return new GraphImpl(id, position, size);
        }

        public virtual GraphSubset createGraphSubset()
        {
            return new GraphSubsetImpl();
        }

        public virtual Tree createTree(GraphElementId id)
        {
            return new TreeImpl(id);
        }

        public virtual Forest createForest()
        {
            return new ForestImpl();
        }

    }
}
