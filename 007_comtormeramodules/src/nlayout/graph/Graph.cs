#region Using directives

using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.graph.edge;
using Array = System.Array;
using ArrayList = System.Collections.ArrayList;
using IEnumerator = System.Collections.IEnumerator;
using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;
using IList = System.Collections.IList;
using List = System.Collections.ArrayList;
using ICollection = System.Collections.ICollection;
using System;
using System.Drawing;

#endregion

namespace com.tormera.modules.nlayout.graph
{

    /// <summary>
    /// Called whenever a graph's content changes.
    /// </summary>
    public interface GraphListener
    {
        void contentChanged();
    }

    public interface GraphElement
    {
        /// <summary> Returns element id.
        /// @return element id
        /// </summary>
        GraphElementId Id { get; }

        /// <summary> Returns reference for data associatted with graph element by layout
        /// manager user.
        /// @return reference for arbitrary object associatted with graph element
        /// </summary>
        Object Data { get; set; }

        /// <summary> Returns a copy graph element but data.
        /// @return   a copy graph element
        /// </summary>
        GraphElement Copy { get; }

        /// <summary> Returns parent graph for this element.
        /// @return   parent graph
        /// </summary>
        Graph ParentGraph { get; }

        /// <summary> Returns element's shape bounds in parent graph coordinates
        /// @param bounds storage for element shape bounds
        /// </summary>
        /// <returns>  the bounds.
        /// </returns>
        Rectangle getBoundsTo(Rectangle storage);

        /// <summary> Shifts element shape by specified amounts along the abscissa and
        /// ordinate
        /// </summary>
        /// <param name="shiftX">amount to shift element by abscissa.
        /// </param>
        /// <param name="shiftY">amount to shift element by ordinate.
        /// </param>
        void applyParallelTranslation(int shiftX, int shiftY);

        /// <summary> Sets everything except containment hierarchy and id the same as
        /// another element
        /// @param the element to scan
        /// </summary>
        /// <param name="elementToScan">
        /// </param>
        void scan(GraphElement elementToScan);

        /// <summary> Sets everything related to shape the same as another element
        /// @param the element to scan
        /// </summary>
        /// <param name="elementToScan">
        /// </param>
        void scanCoordinates(GraphElement elementToScan);

        /// <summary> GraphElements managed by the layout engine must have ability to
        /// return information assigned to the element. GraphElementInfo object
        /// has its internal constraints and returns by 'getInfo()' method.
        /// This information can be:
        /// a) complete informerhamation about the element that is a copy
        /// of the element with all information stored in the layout engine
        /// b) brief information that is only preferences that a user wants to
        /// make (we call this a 'scaningRequest' in this context). In this
        /// case layout engine information about the element not updates.
        /// <p>
        /// Nevertheless if the ID of the information set provided in a call is
        /// "non-existing" one, the layout engine decides there is an interpolated
        /// element that is in fact a diagram exporter's "scan co-ordinates"
        /// request. So the engine creates a new element (position & size)
        /// in the layout diagram with information ID as provided, thuse
        /// enabling the explicit positioning of the locally added children.
        /// In terms of the UML modeler exporter, the modeler system's presence
        /// of a dummy counterpart is implicit for the layout engine - there's always
        /// a mean to expand that "dummy" existence just on demand when the
        /// modeler has just created the element by self (i.e. the modeler
        /// window gets "paint" event).
        /// </p>
        /// <p>
        /// Moreover, there can be placed some additional information to the 'Data' field of the
        /// returned information that can be used for elements rendering.
        /// </p>
        /// @see GraphElementInfo #Data Data <br>
        /// @return a info object that represents the element 
        /// </summary>
        /// <returns> The infoh.
        /// </returns>
        GraphElementInfo getInfo();


        /// <summary> Returns a parent vertex for this element in the hierarchy structure</summary>
        Vertex getParent();

        /// <summary> Setss a parent vertex for this element in the hierarchy structure.</summary>
        void setParent(Vertex parent);
    }

    /// <summary>
    /// An edge may start or end on another element that is not a vertex; startIsVertex and
    /// endIsVertex tell which.
    /// </summary>
    public interface Edge : GraphElement
    {
        /// <summary>
        /// A loop starts and ends on the same element.
        /// </summary>
        bool Loop { get; }
        bool Semi { get; }
        SimpleEdgeBody Body { get; }
        IList Labels { get; set; }
        /// <summary>
        /// Returns a copy of the labels, so callers can change it without touching the edge.
        /// </summary>
        IList LabelsCopy { get; }

        GraphElement getStart();
        GraphElement getEnd();
        /// <summary>
        /// Returns the end that is not the given vertex.
        /// </summary>
        GraphElement getAnotherEndPoint(GraphElementId antiGuideVertexId);
        bool startsWith(GraphElementId id);
        bool endsWith(GraphElementId id);
        bool startIsVertex();
        bool endIsVertex();
        void calculateDefaultBody();
        /// <summary>
        /// The update methods return whether an end position actually changed.
        /// </summary>
        bool updateEnds();
        bool updateStart();
        bool updateEnd();
        bool validate();
        /// <summary>
        /// Returns whether the body was reduced.
        /// </summary>
        bool reduceBody();
        void readLabels(IList labelDescriptors);
        void positionLabels();
        EdgeDescriptor getDescriptor();
    }

    /// <summary>
    /// Bit flags combined in a ConstraintSet. RIGHT_DIRECTION and BACK_DIRECTION give the meaning
    /// of the DIRECTION bit when it is set.
    /// </summary>
    public struct EdgeConstraints
    {
        public const int HIERARCHICAL = 1;
        public const int RIGID = 2;
        public const int START_IS_RIGIDLY_BINDED = 4;
        public const int END_IS_RIGIDLY_BINDED = 8;
        public const int DIRECTED = 16;
        public const int DIRECTION = 32;
        public const int LINEAR_REPRESENTATION = 64;
        public const int USER_EDITED = 128;
        public const bool RIGHT_DIRECTION = true;
        public const bool BACK_DIRECTION = false;
    }

    /// <summary>
    /// A graph is itself a vertex, which lets graphs nest inside other graphs.
    /// </summary>
    public interface Graph : Vertex, GraphElement
    {

        IdGenerator IdGenerator { get; set; }
        /// <summary> Ask graph for an emptiness.</summary>
        /// <returns> true if graph does not contain both edges and vertices.
        /// </returns>
        bool Empty { get; }

        /// <returns> a number of vertices inside of a graph
        /// </returns>
        int VerticesAmount { get; }

        /// <returns> a number of edges inside of a graph
        /// </returns>
        int EdgesAmount { get; }

        /// <summary> Adds vertex to a graph. Vertex is considered to belong
        /// graph.
        /// </summary>
        bool addVertex(Vertex vertex);
        /// <summary>
        /// Dummy elements are helpers an algorithm adds; they are kept apart from the diagram's own
        /// elements.
        /// </summary>
        bool addDummyVertex(Vertex vertex);

        /// <summary> Adds edge to a graph.
        /// </summary>
        /// <param name="edge">edge to be added
        /// </param>
        /// <returns> 'true' if edge has been added, 'false' otherwise.
        /// </returns>
        bool addEdge(Edge edge);
        /// <summary>
        /// Same as addEdge, but for a helper edge added during layout.
        /// </summary>
        bool addDummyEdge(Edge edge);

        /// <summary> Places edge from the graph into specified edge's place. This call
        /// must be accompanied by call to 'addEdge', otherwise the graph leaves
        /// uncorrect afterwards state.
        /// </summary>
        /// <param name="edge">edge to be removed
        /// </param>
        /// <param name="substitute">edge to be substituted
        /// </param>
        /// <returns> 'true' if edge has been substituted, 'false' otherwise.
        /// </returns>
        bool substituteEdge(Edge edge, Edge substitute);

        /// <summary> Removes graph element and all of its descendants in hierarchy. It
        /// will delete all incident edges.
        /// </summary>
        /// <param name="graphElementId">element to be removed
        /// </param>
        /// <param name="removedElements">storage to keep the set of elements removed
        /// </param>
        /// <returns> true if element was successfully removed
        /// </returns>
        bool deleteStar(GraphElementId graphElementId, IList removedElements);

        /// <summary> Getter for the rots vertex.</summary>
        /// <returns> a root of graph
        /// </returns>
        Vertex getVertex();

        /// <summary> Gets a vertex by the id.
        /// </summary>
        /// <param name="vertexId">a vertex id
        /// </param>
        /// <returns> found vertex if there is one, null otherwise.
        /// </returns>
        Vertex getVertex(GraphElementId vertexId);

        /// <summary> Gets a edge by the id.
        /// </summary>
        /// <param name="edgeId">an edge id
        /// </param>
        /// <returns> found edge if there is one, null otherwise.
        /// </returns>
        Edge getEdge(GraphElementId edgeId);

        /// <summary> Gets a graph element by the id.
        /// </summary>
        /// <param name="graphElementId">an element id
        /// </param>
        /// <returns> found element if there is one, null otherwise.
        /// </returns>
        GraphElement getElement(GraphElementId graphElementId);

        /// <summary> Returns all incident edges of a vertex.
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of incident to a given vertex edges.
        /// </returns>
        IList getIncidentEdges(GraphElementId vertexId);

        /// <summary> Returns incoming edges of a vertex.
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of incoming edges of a given vertex.
        /// </returns>
        IList getIncomingEdges(GraphElementId vertexId);

        /// <summary> Returns outgoing edges of a vertex.
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of incident edges incoming edges of a given vertex.
        /// </returns>
        IList getOutgoingEdges(GraphElementId vertexId);

        /// <summary> Returns all loop incident edges of a vertex.
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of incident loops to a given vertex.
        /// </returns>
        IList getIncidentLoopEdges(GraphElementId vertexId);

        /// <summary> Returns a list of vertices adjacent to given vertex. E.g. vertices
        /// that are connected with given vertex by edge
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of adjacent vertices.
        /// </returns>
        IList getIncidentVertices(GraphElementId vertexId);

        /// <summary>* Returns a list of vertices adjacent to given vertex. E.g. vertices
        /// that are connected with given vertex by edge
        /// </summary>
        /// <param name="vertexId">id of a vertex
        /// </param>
        /// <returns> collection of adjacent vertices.
        /// </returns>
        IList getChildren(GraphElementId vertexId);


        /// <summary> Returns a vertex degree.
        /// 
        /// </summary>
        /// <param name="vertexId">id of a vertex to inspect
        /// </param>
        /// <returns> number of incident non-loop edges.
        /// </returns>
        int getVertexDegree(GraphElementId vertexId);


        /// <summary>
        /// Counts incoming edges, on the same basis as getVertexDegree.
        /// </summary>
        int getVertexInDegree(GraphElementId vertexId);

        int getVertexOutDegree(GraphElementId vertexId);

        /// <summary> Returns a vertices ids.
        /// 
        /// </summary>
        /// <returns> collection of vertices ids inside of vertex.
        /// </returns>
        ICollection verticesIds();

        /// <summary> Returns a edges ids.
        /// 
        /// </summary>
        /// <returns> collection of edges ids inside of vertex.
        /// </returns>
        ICollection edgesIds();

        /// <summary> Returns a edges.
        /// 
        /// </summary>
        /// <returns> collection of edges inside of vertex.
        /// </returns>
        ICollection edges();

        /// <summary> Returns a vertices.
        /// 
        /// </summary>
        /// <returns> collection of vertices inside of vertex.
        /// </returns>
        ICollection vertices();

        /// <summary> Returns true if graph contains vertex with id presented.
        /// </summary>
        /// <param name="vertexId">id of a vertex for which the query is
        /// </param>
        /// <returns> 'true' if this graph contains such a vertex, false otherwise.
        /// </returns>
        bool containsVertex(GraphElementId vertexId);

        /// <summary> Returns true if graph contains edge with id presented.
        /// </summary>
        /// <param name="edgeId">id of a edge for which the query is
        /// </param>
        /// <returns> 'true' if this graph contains such a edge, false otherwise.
        /// </returns>
        bool containsEdge(GraphElementId edgeId);

        /// <summary> Returns true if graph contains element with id presented.
        /// </summary>
        /// <param name="edgeId">id of a element for which the query is
        /// </param>
        /// <returns> 'true' if this graph contains such a element, false otherwise.
        /// </returns>
        bool containsElement(GraphElementId elementId);
    }

    /// <summary>
    /// C# interface.
    /// Every vertex and every edge must have corresponding information object that a
    /// user fills with her parameters. That object is used by layout engine to adjust
    /// the elements in hierarchy.
    /// </summary>
    public interface GraphElementInfo : GraphElementDescriptor
    {
        /// <summary> Getter for a parent vertex id.
        /// 
        /// </summary>
        /// <returns> id of parent vertex
        /// </returns>
        /// <summary> Setter for a parent vertex id.
        /// 
        /// </summary>
        /// <param name="parentId">element id to be setted
        /// </param>
        GraphElementId ParentId { get; set;}
    }

    /// <summary>
    /// Describes an edge by the ids of its ends, so it can be built before the end elements exist.
    /// </summary>
    public interface EdgeInfo : EdgeDescriptor, GraphElementInfo, GraphElementDescriptor
    {
        GraphElementId StartElementId { get; set; }
        GraphElementId EndElementId { get; set; }
        /// <summary>
        /// The bend structure of the edge body.
        /// </summary>
        ArrayList Body { get; set; }
        IList LabelDescriptors { get; set; }

        /// <summary>
        /// readFromEdge copies the edge's state into this info, and writeToEdge applies this info
        /// to the edge.
        /// </summary>
        void readFromEdge(Edge edge);
        void writeToEdge(Edge edge);
    }

    /// <summary> Stores bunch of information about vertices and edges of a diagram
    /// allowing to pick it up and provide to layout engine as single parameter.
    /// </summary>
    public interface InfoStore
    {
        /// <summary>
        /// Lists vertex infos with parents before children, so each parent exists before its
        /// children are created.
        /// </summary>
        IEnumerator VerticesInfosAccordingToHierarchy { get; }
        
        /// <summary>  Adds information about certain vertex to the InfoStore
        /// 
        /// </summary>
        /// <param name="vertexInfo">Object containing information about the vertex
        /// </param>
        void addVertexInfo(VertexInfo vertexInfo);

        /// <summary> Adds information about certain edge to the InfoStore
        /// 
        /// </summary>
        /// <param name="edgeInfo">Object containing information about the edge
        /// </param>
        void addEdgeInfo(EdgeInfo edgeInfo);

        /// <summary> Removes information about certain vertex from the InfoStore
        /// 
        /// </summary>
        /// <param name="vertexId">id of the INFO-vertex to be removed.
        /// </param>
        void removeVertexInfo(GraphElementId vertexId);

        /// <summary> Removes information about certain edge from the InfoStore
        /// 
        /// </summary>
        /// <param name="edgeId">id of the INFO-edge to be removed.
        /// </param>
        void removeEdgeInfo(GraphElementId edgeId);

        /// <summary> Returns IEnumerable object containing information about diagram vertices.
        /// 
        /// </summary>
        /// <returns> IEnumerable, containing information about diagram vertices.
        /// </returns>
        ICollection vertexInfos();

        /// <summary> Returns IEnumerable object containing information about diagram edges.
        /// 
        /// </summary>
        /// <returns> IEnumerable, containing information about diagram edges.
        /// </returns>
        ICollection edgeInfos();

        /// <summary>Ask InfoStore if it contains no edge information 
        /// 
        /// </summary>
        /// <returns> True if there are no any edge information in the pack
        /// </returns>
        bool thereIsNoEdgeInfo();

        /// <summary> Returns true if there is no vertex information in the pack. 
        /// </summary>
        bool thereIsNoVertexInfo();

        /// <summary>
        /// Looks up by id, so one id should appear in a store at most once.
        /// </summary>
        bool containsInfoForVertex(GraphElementId vertexId);

        bool containsInfoForEdge(GraphElementId edgeId);
    }

    /// <summary>
    /// C# interface.
    /// Class implements mechanism for managing graph elements properties.
    /// </summary>
    public interface EdgeDescriptor : GraphElementDescriptor
    {
        /// <summary>
        /// Rules for where each end may attach on its box.
        /// </summary>
        BoxAttachPermission StartAttachPermission { get; set; }
        BoxAttachPermission EndAttachPermission { get; set; }
        com.tormera.modules.nlayout.util.ConstraintSet Constraints { get; set; }

        /// <summary>
        /// DefaultBody reads the state and IsDefaultBody sets it; they are separate members because
        /// the getter and setter have different names.
        /// </summary>
        bool DefaultBody { get;}
        bool IsDefaultBody { set; }

        /// <summary>
        /// Copies edge-specific properties from another edge descriptor.
        /// </summary>
        void readFrom(EdgeDescriptor descriptor);
    }

    /// <summary> Interface ElementDescriptor declares behaviour for classes that encapsulate
    /// properties common to all graph element's descriptors.
    /// </summary>
    public interface GraphElementDescriptor
    {
        /// <summary> Returns element ID.
        /// 
        /// </summary>
        /// <returns> the element ID
        /// </returns>
        /// <seealso cref="#setId(GraphElementId)">
        /// </seealso>
        ///  <summary> Sets element ID.
        /// 
        /// </summary>
        /// <param name="id">the ID
        /// </param>
        /// <seealso cref="#getId()">
        /// </seealso>
        GraphElementId Id
        {
            // The id is what links a descriptor to its element in the engine.
            get;
            set;
        }

        /// <summary> Copies property of the <tt>ElementDescriptor</tt> from another
        /// object.
        /// </summary>
        /// <param name="descriptor">a element info object.
        /// </param>
        void readFrom(GraphElementDescriptor descriptor);
    }

    /// <summary>
    /// Creates all graph objects, so callers never build concrete types themselves.
    /// </summary>
    public interface GraphElementFactory
    {
        Vertex createVertex(GraphElementId id);
        Vertex createVertex(GraphElementId id, Point position, Size size);
        com.tormera.modules.nlayout.util.ConstraintSet createVertexConstraints();

        Edge createEdge(GraphElementId id, GraphElement start, GraphElement end);
        /// <summary>
        /// Passing null for constraints or bodyStructure leaves their handling to the
        /// implementation.
        /// </summary>
        Edge createEdge(GraphElementId id, GraphElement start, GraphElement end, com.tormera.modules.nlayout.util.ConstraintSet constraints, System.Collections.ArrayList bodyStructure);

        EdgeSegmentLine createEdgeSegmentLine();
        EdgeSegmentLine createEdgeSegmentLine(Point outPoint, Point inPoint);
        EdgeSegmentRotatedBox createEdgeSegmentRotatedBox();
        EdgeSegmentStableBox createEdgeSegmentStableBox(); 
        BoxAttachPermission createBoxAttachPermission();

        Label createEdgeLabel(Point position, Size size);
        com.tormera.modules.nlayout.util.ConstraintSet createEdgeConstraints();

        VertexInfo createVertexInfo(GraphElementId vertexId);
        VertexInfo createVertexInfo(GraphElementId vertexId, Point position, Size size);

        EdgeInfo createEdgeInfo(GraphElementId edgeId);

        EdgeInfo createEdgeInfo(GraphElementId edgeId, 
            GraphElementId startVertexId,
            GraphElementId endVertexId);

        LabelDescriptor createLabelInfo();

        InfoStore createInfoStore();

        /// <summary>
        /// The type of areaObject is decided by the implementation.
        /// </summary>
        Shape createShape(Object areaObject);

        Graph createGraph(GraphElementId id);
        Graph createGraph(GraphElementId id, Point position, Size size);
        com.tormera.modules.nlayout.graph.GraphSubset createGraphSubset();

        Tree createTree(GraphElementId id);

        Forest createForest();
    }

    /// <summary>
    /// Trees looked up by the id of their entry vertex.
    /// </summary>
    public interface Forest
    {
        IEnumerator EntryVerticesIds { get; }

        void addTree(Tree tree);

        Tree getTree(GraphElementId entryVertexId);
    }
    
    /// <summary>
    /// The six numbers are given column by column, in the order of the matrix indices shown.
    /// </summary>
    public interface AffineTransform
    {
        void setToScale(double xs, double ys);

        void setToTranslation(double shiftX, double shiftY);

        void setTransform(double m00, double m10,
            double m01, double m11,
            double m02, double m12);

        /// <summary>
        /// The array must hold at least 6 elements.
        /// </summary>
        void getMatrix(double[] matrix);
    }

    public interface AffineTransformCreator
    {
        AffineTransform createAffineTransform();
    }

    public interface GraphUtil
    {
        // Get graph element id
        GraphElementId getElementId(GraphElement graphElement);

        /// <summary> Determines if parents of two elements in graph are the same.</summary>
        /// <param name="inspeactedElement">element which aggressive capabilities are needed
        /// </param>
        /// <param name="relativeClaimantId">an id of possible relative
        /// </param>
        /// <returns> 'true' in sibling parents, false otherwise.
        /// </returns>
        bool isElementVerticalRelative(GraphElement inspeactedElement, GraphElementId relativeClaimantId);

        /// <summary> Determines nearest common predecessor for two elements in graph.</summary>
        /// <param name="first">first graph element.
        /// </param>
        /// <param name="second">second graph element.
        /// </param>
        /// <returns> nearest common parent for first and second elements.
        /// </returns>
        Vertex getNearestCommonPredecessor(GraphElement first, GraphElement second);

        /// <summary> Forces updating ends for given edge if needed, if this updatedEnd's
        /// id is the same as current and forced update is not needed -
        /// does nothing.
        /// 
        /// </summary>
        /// <param name="updatedEdge">edge which end to be updated
        /// </param>
        /// <param name="updatedEndId">id of the end to be updated
        /// </param>
        /// <param name="forceUpdate">[true|false] if true then position of given end for a edge must be
        /// recalculated
        /// </param>
        // Return value equals to whether position of the end is changed 
        bool callAppropriateUpdate(Edge updatedEdge, GraphElementId updatedEndId, bool forceUpdate);

        /// <summary> Creates an additive set that is an 'Graph' built from the vertices
        /// of generative set, attached to native graphs vertices and edges
        /// incident to each vertex and its attached structural hierarchy
        /// </summary>
        /// <param name="nativeGraph">graph to split additive set from
        /// </param>
        /// <param name="generativeSet">
        /// generative set - list of vertices that is a basic for additive set
        /// </param>
        /// <param name="idsMap">map from cloned element ids to native ones (optional)
        /// </param>
        /// <param name="backIdsMap">map from native element ids to cloned ones (optional)
        /// 
        /// </param>
        /// <returns> </returns>
        Graph separateGraphAdditive(Graph nativeGraph, ArrayList generativeSet, IDictionary idsMap, IDictionary backIdsMap);

		/// <summary>
		/// The idsMap and backIdsMap maps are filled so results on the separated graph can be
		/// traced back to the original.
		/// </summary>
		Graph separateDirectSubgraph(Graph graph, IList vertices, IDictionary idsMap, IDictionary backIdsMap);

		/// <summary>
		/// Vertices under excludeRootIds are left out of the separated subgraph.
		/// </summary>
		Graph separateSubgraph(Graph nativeGraph, ArrayList generatrixIds, IList excludeRootIds, IDictionary idsMap, IDictionary backIdsMap);

        /// <summary>
        /// Moves each element by the same offset.
        /// </summary>
        void applyParallelTranslation(ICollection elementsToMove, int moveX, int moveY);

        void applyParallelTranslationForInfos(IEnumerator elementInfosToMove, int moveX, int moveY);

        /// <summary>
        /// Moves elements together with their contents and gathers everything moved into updated.
        /// </summary>
        GraphSubset applyParallelTranslationRecursively(IEnumerator elementsToMove, int moveX, int moveY, Graph parentGraph, GraphSubset updated);

        /// <summary>
        /// Edges listed in edgesToIgnore are not changed by the move.
        /// </summary>
        GraphSubset moveWithSuccessors(Graph graph, GraphElementId vertexId, Point newPosition, IList edgesToIgnore);

        void moveWithSuccessors(GraphElementId vertexId, Graph scope, int shiftX, int shitfY, GraphSubset update);

        /// <summary> Separate vertice's contents from the structure.</summary>
        /// <param name="graph">the graph to pick vertice's content from
        /// </param>
        /// <param name="vertexId">id of the vertex recursively picked
        /// </param>
        /// <param name="successors">list to which all successors that should be picked should be added
        /// </param>
		void pickUpSubtreeContent(Graph graph, GraphElementId vertexId, ArrayList successors);

        /// <summary> Picks up all children with the specified id
        /// from the search scope.
        /// </summary>
        /// <param name="searchScope">the container to be looked up.
        /// </param>
        /// <param name="parentId">the children id.
        /// </param>
        /// <returns> A list of found children.
        /// </returns>
        IList pickUpSpecifiedChildren(IEnumerator searchScope, GraphElementId parentId);

        /// <summary>
        /// Returns the incident edges in a fixed order.
        /// </summary>
        ICollection sortedIncidentEdges(IList incidentEdges);

        /// <summary> Returns a copy of Graph.
        /// @return a copy of graph
        /// </summary>
        Graph copyGraph(Graph graphToCopy, IDictionary nativeToCopyIdsMap, 
            IDictionary copyToNativeIdsMap, bool copyDataRefs, bool copyCompundShapes);

        /// <summary> Calculates a rectangle surrounding all elements in graph, that is 
        /// returns the cumulative boundig rectangle for all elements in graph.
        /// @param graph graph 
        /// @param boundsStorage rectangle to store bounds.
        /// </summary>
        Rectangle calculateGraphBounds(Graph graph, Rectangle boundsStorage);

        /// <summary> Calculates cumulative bounds for all elements in collection.
        /// @param collection collection to inspect.
        /// @param boundsStorage storage for new calculated bounds.
        /// </summary>
        Rectangle calculateCumulativeBounds(ICollection elements, Rectangle boundsStorage);

        /// <summary> Calculates cumulative bounds for array of ElementDescriptors</summary>
        Rectangle calculateCumulativeBoundsFromInfos(IEnumerator elementInfos, Rectangle boundsStorage);

        /// <summary> Extracts a collection of all elements within a graph.
        /// @param graph graph to inspect.
        /// </summary>
        ICollection elements(Graph graph);

        /// <summary>
        /// someCase is an sbyte selector whose codes are defined by the implementation.
        /// </summary>
        IEnumerator elements(Graph parentGraph, ICollection elementIds, sbyte someCase);

        /// <summary> Creates an iterator over collection of elements's ids
        /// 
        /// </summary>
        IEnumerator elementsIds(ICollection elements);

        /// <summary> Creates an iterator over collection of element descriptors
        /// 
        /// </summary>
        IEnumerator descriptorsIds(ICollection elements);

        /// <summary> Extracts a collection of all descendants of graph element including all
        /// star edges(!!!).
        /// @param graph graph to inspect.
        /// @param vertexId vertex which children should be extracted
        /// @param netStorage collection to store all extracted elements
        /// </summary>
        IList getIncidenceNet(IEnumerator generatrixIds, Graph parentGraph, IList netStorage);

        /// <summary>
        /// Collects the star around one vertex: its descendants and its incident edges.
        /// </summary>
        IList getIncidenceNet(GraphElementId starCenterId, Graph parentGraph, IList netStorage);
   
        /// <summary> Orders vertices or edges so that to make all vertices appear after their parents.</summary>
        /// <summary>    Orders vertices or edges so that to make all vertices appear after 
        /// their parents. This method assumes all graph elements have 
        /// corresponding descriptors (EdgeInfo or VertexInfo).
        /// Thus elements are requested with 'getInfo()'.
        /// </summary>
        /// <param name="toBeOredred">
        /// </param>
        /// <param name="containsInfos">'True' if the parameter 'toBeOrdered' contains objects that implement
        /// GraphElementInfo interface
        /// </param>
        void orderVertices(IList toBeOrdered, bool containsInfos);

        /// <summary> Orders edges or edge  infos so that to make all edges to appear before
        /// their incident vertices.
        /// </summary>
        void orderEdges(IList toBeOredred, bool containsInfos);

         // Returns positions (not absolute, i.e. from zero point) of boxes
         // N.B.The method does not validate whether boxes have overlappings.

        /// <summary> Packs specified amount of diagram elements of same life length so
        /// that returned location array contains coordinates of those
        /// elements.
        /// </summary>
        /// <returns> element location array rwo-storaged like
        /// <p><b>[ ]</b> [ ]<b>[ ]</b> [ ]<b>[ ]</b> [ ]</p>
        /// 
        /// </returns>
        Point[] packBoxes(Size[] sizes, int startOffset, int gap, double areaProportion);

        /// <summary> Packs specified amount of diagram elements of same life length so
        /// that returned location array contains coordinates of those
        /// elements.
        /// </summary>
        /// <returns> element location array rwo-storaged like
        /// <p><b>[ ]</b> [ ]<b>[ ]</b> [ ]<b>[ ]</b> [ ]</p>
        /// 
        /// </returns>
        Point[] packBoxesOnPages(Size[] sizes, int gap, PrintOptions printOptions);
    }
}
