/*
 * Gathers static helpers for edges of a layout graph: placing labels, choosing attachers and
 * representations, and taking edge bodies apart and rebuilding them.
 * getEdgeTemplatesAndSeparateSceleton records each edge's template in a Hashtable keyed by element
 * id and then separates its skeleton. completeEdges later rebuilds the bodies from that same
 * table, and clarifyEdgeTo and restoreEdge do the same for a single edge. initEdgeAttcher must run
 * before getEdgeAttacher, which otherwise returns null. Each of the two processors is a single
 * static instance that init reconfigures before each User.process call.
 */
using System;
using System.Collections;
namespace com.tormera.modules.impl.nlayout.graph.edge
{
    using Point             = System.Drawing.Point;
    
    using Graph             = com.tormera.modules.nlayout.graph.Graph;
    using GraphElement      = com.tormera.modules.nlayout.graph.GraphElement;
    using GraphSubset             = com.tormera.modules.nlayout.graph.GraphSubset;
    using GraphUtil         = com.tormera.modules.nlayout.graph.GraphUtil;
    
    using Edge              =  com.tormera.modules.nlayout.graph.Edge;
    
    using Vertex            =  com.tormera.modules.nlayout.graph.Vertex;
	
    using Label             =  com.tormera.modules.nlayout.graph.edge.Label;
	using LabelDescriptor   =  com.tormera.modules.nlayout.graph.edge.LabelDescriptor;
    using SimpleEdgeBody    =  com.tormera.modules.nlayout.graph.edge.SimpleEdgeBody;

    using GraphElementId    = com.tormera.modules.nlayout.identification.GraphElementId;

    using LayoutAccess      = com.tormera.modules.nlayout.LayoutAccess;

    using CollectionUtil    = com.tormera.modules.impl.nlayout.util.CollectionUtil;

    /**
    * Maintains various static methods for access to all necessary utility references.
    * 
    */
    public abstract class    EdgesUtil
    {          
        /// <summary>
        /// Set only by initEdgeAttcher and read through EdgeAttacherInited, which reports the last
        /// flag passed in; it is false both before any call and after a call with false.
        /// </summary>
        private static bool             mySupportCompoundShapesInstruction = false;
        
        /// <summary>
        /// Both attachers stay null until initEdgeAttcher runs.
        /// </summary>
        private static EdgeAttacher     ourLinearAttacher                  = null;
        private static EdgeAttacher     ourOrthogonalAttacher              = null;
        
        private static GraphElementProcessor   ourEdgeTemplateSeparator    = new EdgesUtil.EdgeTemplateSeparator();
        private static GraphElementProcessor   ourEdgeBodyCompletor        = new EdgesUtil.EdgeBodyCompletor();

        public static bool EdgeAttacherInited {
            get { 
                return mySupportCompoundShapesInstruction; 
            }
        }

      
        /// <summary>
        /// Positions labels on each non-null edge and adds every enumerated element to the returned
        /// subset with the argument 2, including a null one.
        /// </summary>
        public static GraphSubset positionLabels(Graph graph) {
            IEnumerator  edges = graph.edges().GetEnumerator();
            GraphSubset msSet = new GraphSubsetImpl();
            while(edges.MoveNext()) {
                EdgeImpl edge    =  ((EdgeImpl)edges.Current);
                if (edge != null) {
                    edge.positionLabels();
                }
                msSet.addTo(edge,2);
            }
            return msSet;
        }

        public class EdgeTemplateSeparator : GraphElementProcessor {
            private IEnumerator myEdges;
            private Hashtable   myTemplates;
            
            public virtual Object Result {
                get {
                    return myTemplates;
                }
            }
            
            /// <summary>
            /// initObjects[0] must be an IEnumerator of edges or null; each init makes a fresh
            /// Hashtable, so a table returned earlier is not touched by later runs.
            /// </summary>
            public virtual void init(Object[] initObjects) {
                myEdges     = (IEnumerator)            initObjects[0];
                myTemplates = new Hashtable();
            }
            
            public virtual bool checkCondition(GraphElement graphElement) {
                return !(graphElement == null);
            }
            
            /// <summary>
            /// The template is read before separateSceleton changes the body. An edge without a
            /// body is still recorded, with a null value, and the cast throws if the element is not
            /// an Edge.
            /// </summary>
            public virtual void doAction(GraphElement graphElement) {
                SimpleEdgeBody edgeBody = ((Edge)graphElement).Body;
                myTemplates[graphElement.Id] = ((edgeBody == null) ? null :  edgeBody.getTemplateTo(new ArrayList()));
                if(edgeBody != null)
                    edgeBody.separateSceleton();
            }

            /// <summary>
            /// A null enumerator yields the empty iterator, so processing visits nothing.
            /// </summary>
            public virtual IEnumerator elements() {
                if(myEdges != null)
                    return myEdges;
                return CollectionUtil.EMPTY_ITERATOR;
            }
        }

        /// <summary>
        /// The returned table is what completeEdges expects as edgeTemplates.
        /// </summary>
        public static Hashtable getEdgeTemplatesAndSeparateSceleton(IEnumerator edges) {
            ourEdgeTemplateSeparator.init(new Object[] { edges });
            User.process(ourEdgeTemplateSeparator);
            return (Hashtable)ourEdgeTemplateSeparator.Result;
        }

        public class EdgeBodyCompletor : GraphElementProcessor {
			private Graph     myGraph;
			private Hashtable myEdgeTemplates;
			
			public virtual Object Result {
				get {
					return null;
				}
			}
			
			/// <summary>
			/// initObjects[0] is the graph and initObjects[1] is the template table from
			/// getEdgeTemplatesAndSeparateSceleton.
			/// </summary>
			public virtual void init(Object[] initObjects) {
                myGraph        = (Graph) initObjects[0];
				myEdgeTemplates = (Hashtable) initObjects[1];
			}
			
			public virtual bool checkCondition(GraphElement graphElement) {
				return !(graphElement == null);
			}
			
			/// <summary>
			/// An id with no entry, or one stored as null because the edge had no body at
			/// separation time, passes null to completeBody.
			/// </summary>
			public virtual void doAction(GraphElement graphElement) {  
                GraphElementId edgeId = graphElement.Id;
				SimpleEdgeBody edgeBody = ((Edge)graphElement).Body;
				if(edgeBody != null)
					edgeBody.completeBody((ArrayList)myEdgeTemplates[edgeId]);
			}
			
			/// <summary>
			/// Visits only the graph elements named by the template keys, with the argument 2, so
			/// only edges recorded at separation are completed; a null table makes .Keys throw
			/// NullReferenceException.
			/// </summary>
			public virtual IEnumerator elements() {
				return LayoutAccess.UtilManager.GraphUtil.elements(myGraph,myEdgeTemplates.Keys,
												  2);
			}
		}

        /// <summary>
        /// Call this after getEdgeTemplatesAndSeparateSceleton, passing its result; the processor's
        /// Result is null, so nothing is returned.
        /// </summary>
        public static void completeEdges(Graph graph, Hashtable edgeTemplates) {
            ourEdgeBodyCompletor.init(new Object[]{graph,edgeTemplates});
            User.process(ourEdgeBodyCompletor);
            if(edgeTemplates != null)
                edgeTemplates = null;
            
        }

        /// <summary>
        /// Labels whose float constraint 1 is exactly 8.0 keep their position, and every other
        /// label is set to (int.MinValue, int.MinValue); a null list leaves everything untouched.
        /// </summary>
        public static void equalizeLabels(Edge edge) {           
            IList edgeLabels = edge.Labels;
            if(edgeLabels == null)
                return;
            for(int i = 0; i < edgeLabels.Count;i++) {
                LabelDescriptor  dscr = ((Label)edgeLabels[i]).getDescriptor();
                if(dscr.Constraints.getFloatConstraint(1) != 8.0)
                      dscr.setPosition(int.MinValue,int.MinValue);
            }
        }

        /// <summary>
        /// Point.Empty signals no edge, an empty body, no vertex or a vertex not on the edge, and
        /// callers cannot tell it from a real attach point at (0,0). If the edge both starts and
        /// ends at the vertex, the start wins and the first core segment's OutPoint is returned.
        /// </summary>
        public static Point getAttachPointTo(Edge edge,Vertex vertex) {
            if(edge == null || edge.Body.Empty || vertex == null)
                return Point.Empty;
            bool edgeStartsFromVertex = edge.startsWith(vertex.Id);
            if(!edgeStartsFromVertex && (!edge.endsWith(vertex.Id)))
                return Point.Empty;
            if(!edgeStartsFromVertex)
                return edge.Body.LastCoreSegment.InPoint;
            return edge.Body.FirstCoreSegment.OutPoint;
        }

        /// <summary>
        /// Semi and loop edges are never rigid. Otherwise bool constraint 2 must hold together with
        /// 4 for the start or 8 for the end, the far end must not be a vertical relative of the
        /// near end, and both vertices must share a parent.
        /// </summary>
        public static bool edgeIsAccordinglyRigid(Edge edge,bool startBindIsRequired) {

            if(edge.Semi || edge.Loop)
                return false;

            bool treatLikeRigidAsParam = edge.getDescriptor().Constraints.getBoolConstraint(2) 
                            &&
                            (
                             (startBindIsRequired) ? edge.getDescriptor().Constraints.getBoolConstraint(4)
                                                   : edge.getDescriptor().Constraints.getBoolConstraint(8) 
                            );
            if(!treatLikeRigidAsParam)
                return false;

            GraphUtil graphUtil = LayoutAccess.UtilManager.GraphUtil;
            
            GraphElementId topElementId  = (startBindIsRequired) ? edge.getStart().Id 
                                                                 : edge.getEnd().Id;

            GraphElement bottomElement   = (startBindIsRequired) ? edge.getEnd()
                                                                 : edge.getStart();

            bool vertRelativeIsAccordinglyRigid = graphUtil.isElementVerticalRelative(bottomElement,topElementId);

            if(vertRelativeIsAccordinglyRigid)
                return false;

            // These casts throw if an end of the edge is not a Vertex.
            Vertex topVertex    = (Vertex) ((startBindIsRequired) ? edge.getStart() 
                                                                  : edge.getEnd());
            Vertex bottomVertex = (Vertex) ((startBindIsRequired) ? edge.getEnd()
                                                                  : edge.getStart());

            // A side-affixed top vertex is compared one level higher, using its parent's parent,
            // against the bottom vertex's parent.
            if(VertexUtil.getVertexUtil().isSideAffixed(topVertex.getDescriptor()))
                return topVertex.getParent().getParent().Id.Equals(bottomVertex.getParent().Id);
            return topVertex.getParent().Id.Equals(bottomVertex.getParent().Id);
        }

        /// <summary>
        /// The orthogonal attacher is the same in both branches; only the linear one depends on
        /// supportCompoundShapes.
        /// </summary>
        public static void initEdgeAttcher(bool supportCompoundShapes) {
            mySupportCompoundShapesInstruction = supportCompoundShapes;
            if(supportCompoundShapes) {
                ourLinearAttacher     =  CompoundLinearEdgeAttacher.Instance;
                ourOrthogonalAttacher =  SimpleOrthogonalAttacher.OrthInstance;
            }
            else {
                ourLinearAttacher     =  SimpleLinearAttacher.Instance;
                ourOrthogonalAttacher =  SimpleOrthogonalAttacher.OrthInstance;
            }
        }

        public static EdgeAttacher getEdgeAttacher(bool isLinear)   {
            return (isLinear) ? ourLinearAttacher : ourOrthogonalAttacher;
        }

        /// <summary>
        /// Bool constraint 64 selects the linear representation; otherwise the orthogonal one is
        /// returned.
        /// </summary>
        public static EdgeRepresentation getEdgeRepresentationUtil(Edge edge) {
            bool linearPriority =   edge.getDescriptor().Constraints.getBoolConstraint(64);
            return linearPriority ? (EdgeRepresentation)EdgeRepresentationManager.LinearEdgeRepresentationUtil 
                                  : (EdgeRepresentation)EdgeRepresentationManager.OrthogonalEdgeRepresentationUtil;
        }
        
        /// <summary>
        /// Like EdgeTemplateSeparator, this takes the template before separateSceleton runs. A null
        /// storage gets a new ArrayList, which is returned so that restoreEdge can use it.
        /// </summary>
        public static IList clarifyEdgeTo(Edge edge,IList templateStorage) {
            if(edge == null)
                return null;
            if(templateStorage == null)
                templateStorage = new ArrayList();
            edge.Body.getTemplateTo(templateStorage);
            edge.Body.separateSceleton();
            return templateStorage;
        }

        /// <summary>
        /// Pass the list that clarifyEdgeTo returned for the same edge.
        /// </summary>
        public static void restoreEdge(Edge edge,IList templateStorage) {
            if(edge == null)
                return;
            edge.Body.completeBody(templateStorage);
        }
    }
}
