/*
 * Translates diagram nodes, links, link labels and shape containers into the layout engine's graph
 * model (vertices, edges, label descriptors), sends requests to a LayoutManager, and writes the
 * geometry it returns back onto the diagram. Two hashtables kept in step map diagram objects to
 * their graph infos and engine ids back to diagram objects; every entry point reads or extends
 * them. Most public methods build an InfoStore, call the matching LayoutManager method, and pass
 * the reply to applyResponseInfoStore. That method moves nodes and links and may call
 * selectedGroupReshaped again for elements whose bounds still differ, with a depth counter
 * bounding the nesting. The two ignore lists are read without null checks by most entry points, so
 * setElementsIgnoredToLayout and setElementsIgnoredFromLayout must be called before them.
 */
using System;
using System.Collections;
using System.Drawing;

using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.util;
using com.tormera.modules.nlayout.adjustment;

using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.Diagram.Layout {
    using static com.tormera.modules.nlayout.LayoutAccess;
    // auxiliar class to handle diagram elements layouting 
    public class LayoutConverter {
        /// <summary>
        /// Builds empty maps, creates the layout manager and gives it an id generator for new
        /// infos. Also prepares one reshape-instruction object with modification freedom set, which
        /// selectedGroupReshaped attaches to every edge it sends.
        /// </summary>
        public LayoutConverter(IDDrawing diagram, LayoutPropertyManager propManager) {
            this.diagram = diagram;
            diagramElements = new Hashtable();
            graphElements = new Hashtable();
            layoutLabels = new Hashtable();
            this.propManager = propManager;
            
            // This must follow the propManager assignment, because the default createLayoutManager
            // passes propManager to the factory.
            layoutManager = createLayoutManager();
            layoutManager.IdGenerator = LayoutFactoryManager.IdentificationFactory.createIdGenerator();

	        cuttingEdgePredictor = LayoutFactoryManager.EventFactory.createEdgeReshapeInstructions();
	        cuttingEdgePredictor.setConstraint(ConstraintSetConstants.MODIFICATION_FREEDOM_CONSTRAINT, true); 

        }

        /// <summary>
        /// Overridable factory hook, called from the constructor; the default requests the layout
        /// manager for the "ANY" diagram type with this converter's property manager.
        /// </summary>
        protected virtual LayoutManager createLayoutManager() {
            LayoutFactory layoutFactory = LayoutFactoryManager.LayoutFactory;
            return layoutFactory.createLayoutManager(layoutFactory.getDiagramType("ANY"), propManager);
        }

        internal LayoutPropertyManager LayoutPropertyManager {
            get {
                return propManager;
            }
        }

        /// <summary>
        /// Holds Kind values; elements of these kinds are skipped when requests are built and when
        /// deletions, link routing and partial layouts are collected.
        /// </summary>
        public virtual void setElementsIgnoredToLayout(IList ignored) 
        { 
            elementsIgnoredToLayout = ignored;
        }
        
        /// <summary>
        /// Holds Kind values whose bounds are never written back: updateDiagramNode and
        /// updateDiagramLinkShape return false at once for them.
        /// </summary>
        public virtual void setElementsIgnoredFromLayout(IList ignored)
        { 
            elementsIgnoredFromLayout = ignored;
        }

        /// <summary>
        /// Links used as keys in this table are skipped when edge geometry is applied. A null
        /// argument installs an empty table, so the ContainsKey check in applyResponseInfoStore
        /// always has a table to query.
        /// </summary>
        public void setSoonLayoutedShapes(Hashtable table)
        { 
            if(table == null)
            {
                soonLayoutedShapes = new Hashtable();
                return;
            } 
            soonLayoutedShapes = table;
        }
 
        public IDDrawing Diagram { 
            get {
                return diagram;
            }
        }

        /// <summary>
        /// Predicts where a side-affixed child node lands when dropped at pt. It returns pt
        /// unchanged if the node's kind is ignored or the node has no vertex yet. Otherwise it
        /// refreshes the stored vertex from the node's bounds, moves it to pt, lets the engine
        /// adjust it, and returns the adjusted position. The stored vertex keeps that position
        /// afterwards.
        /// </summary>
        public virtual Point predictAffixedChild(IDNode node, Point pt) {
            if (elementsIgnoredToLayout.Contains(node.Kind))
                return pt;
            VertexInfo vertex = createVertexInfoFrom(node, false);
            if (vertex == null)
                return pt;
            vertex.setPosition(pt);
            layoutManager.sideAffixedVertexPositionPredictionUtil(vertex);
            return new Point(vertex.X, vertex.Y);
        }

        /// <summary>
        /// Predicts a link's points while one of its segments is edited. changeType 0 is a bend at
        /// segNo, 1 a shift of segNo, and 2 a parallel translation; any other value sends a request
        /// with no change set. It returns null for ignored or unmapped links or a failed
        /// prediction, and a one-point array holding Point.Empty when the link has no shape.
        /// </summary>
        public virtual Point[] calculateLink(IDLink link, Point actPt, int segNo, int changeType, bool applyDefaultBody) {
            if (elementsIgnoredToLayout.Contains(link.Kind))
                return null;
            if (link.LinkShape == null)
                return new Point[] {Point.Empty};
            EdgeInfo edge = createEdgeInfoFrom(link, false);
            if (edge == null)
                return null;
            BodyPredictionRequest bodyPredictionRequest = LayoutFactoryManager.EventFactory.createBodyPredictionRequest(edge.Id);

            // Counts the non-line segments that createEdgeInfoFrom puts in front of the line
            // segments: the source box and the start decoration. With both present this is 2, so
            // the user's segment 0 is body entry 2.
            int hiddenBodyPaths = 0;
            
            if (!link.SourceBoxSize.IsEmpty)
                hiddenBodyPaths++;
            if (link.LinkShape.LinkStyle.AutomaticStartDecoration != null)
                hiddenBodyPaths++;

            switch(changeType) { 
                case 0:
                    // Only the bend change shifts segNo past the leading boxes; the shift change
                    // passes segNo as it is.
                    bodyPredictionRequest.setAcomicBendChange(actPt, segNo + hiddenBodyPaths);
                    break;
                case 1:
                    bodyPredictionRequest.setAcomicShiftChange(actPt, segNo);
                    break;
                case 2:
                    bodyPredictionRequest.ParallelTranslationChange = actPt;
                    break;
            }
            
            edge = layoutManager.bodyPredictionUtil(bodyPredictionRequest);
            
            if (edge == null)
                return null;
            
            // When the engine only offers its default body and the caller did not ask for it, the
            // link keeps its current points.
            if (edge.DefaultBody && !applyDefaultBody)
                return link.LinkShape.getPointArray();
            
            // After the two trailing checks, count is the body index of the last line segment.
            // Example: source box, start decoration, 3 lines, end decoration and destination box
            // give Count 7, so count = 6 - 2 = 4, the third line.
            int count = edge.Body.Count - 1;
            
            if (!link.DestinationBoxSize.IsEmpty)
                count--;
            if (link.LinkShape.LinkStyle.AutomaticEndDecoration != null)
                count--;

            // count > hiddenBodyPaths means at least two line segments came back. The result holds
            // one point per line plus one: the first line's OutPoint, then each line's InPoint. In
            // the example, hiddenBodyPaths 2 and count 4 give 4 points.
            if (changeType == 2 || count > hiddenBodyPaths)
            {
                Point[] array = new Point[count - hiddenBodyPaths + 2];
                array[0] = ((EdgeSegmentLine) edge.Body[hiddenBodyPaths]).OutPoint;
                for(int i = hiddenBodyPaths; i <= count; i++) 
                    array[i - hiddenBodyPaths + 1] = ((EdgeSegmentLine) edge.Body[i]).InPoint;
                return array;
            }
            
            // With a single line segment and no translation, the current points are kept and only
            // the point at segNo takes actPt.
            Point[] pointArray = link.LinkShape.getPointArray();
            pointArray[segNo] = actPt;
            return pointArray;
        }

        /// <summary>
        /// Registers newly created elements with the engine; insideSelection true makes
        /// createInfoStoreFrom create fresh infos. linkInfo gathers, per link, the label shapes
        /// that were part of the request, so only those labels are moved when the reply is applied.
        /// </summary>
        public virtual void selectedGroupCreated(ICollection createdElements, bool avoidNodeOverlapping, bool validCoordinates) {
            Hashtable linkInfo = new Hashtable();
            InfoStore creationInfoStore = createInfoStoreFrom(createdElements, true, validCoordinates, false, linkInfo);
            InfoStore replyingInfoStore = layoutManager.selectedGroupCreated(creationInfoStore, avoidNodeOverlapping);
            applyResponseInfoStore(replyingInfoStore, linkInfo, false);
        }
        
        /// <summary>
        /// Sends only the shape containers of the given nodes, which must already be mapped and not
        /// layout-excluded; the nodes themselves are not included. The foreach casts each element
        /// to IDNode, so the collection must hold only nodes. Nothing is sent when no container
        /// qualifies.
        /// </summary>
        public virtual void selectedGroupInnerLayout(ICollection reshapedElements) {
            InfoStore infoStore = createInfoStoreNoLinks(reshapedElements);
            if (infoStore.thereIsNoEdgeInfo() && infoStore.thereIsNoVertexInfo())
                return;
            InfoStore replyingInfoStore = layoutManager.selectedGroupReshaped(infoStore, null);
            applyResponseInfoStore(replyingInfoStore, null, false);
        }

        /// <summary>
        /// Sends updated geometry for already mapped elements and applies the reply. Each edge in
        /// the request is keyed by id to the shared cuttingEdgePredictor.
        /// </summary>
        public virtual void selectedGroupReshaped(ICollection reshapedElements, bool setDefaultPositionPrescription) {
            Hashtable linkInfo = new Hashtable();
            InfoStore reshapingInfoStore = createInfoStoreFrom(reshapedElements, false, true, setDefaultPositionPrescription, linkInfo);
            Hashtable bodyPredictionTable = new Hashtable();
            foreach (EdgeInfo einf in reshapingInfoStore.edgeInfos()) 
                bodyPredictionTable[einf.Id] = cuttingEdgePredictor;
            InfoStore replyingInfoStore = layoutManager.selectedGroupReshaped(reshapingInfoStore, bodyPredictionTable);
            applyResponseInfoStore(replyingInfoStore, linkInfo, setDefaultPositionPrescription);
        }

        /// <summary>
        /// Treats a link update as a reshape without default position prescription.
        /// </summary>
        public virtual void selectedLinksUpdated(ICollection reshapedElements) {
            selectedGroupReshaped(reshapedElements, false);
        }

        /// <summary>
        /// Removes each mapped element from both maps, along with the non-excluded, mapped shape
        /// containers of deleted nodes, then tells the engine all the removed ids. Elements that
        /// are ignored or were never mapped are skipped.
        /// </summary>
        public virtual void selectedGroupDeleted(ICollection deletedElements) {
            ArrayList deletingIds = new ArrayList();
            foreach (IDElement diagel in deletedElements) {
                if (elementsIgnoredToLayout.Contains(diagel.Kind))
                    continue;
                GraphElementInfo deletedGraphInfo = (GraphElementInfo) graphElements[diagel];
                if (deletedGraphInfo == null) // elements not contained in graphElements are the ones not layouted, for instance Caption, NamedText in UML
                    continue;
                graphElements.Remove(diagel);
                deletingIds.Add(deletedGraphInfo.Id);
                diagramElements.Remove(deletedGraphInfo.Id);
                if (diagel is IDNode) {
                    IDNode diaNode = (IDNode) diagel;
                    if (diaNode.ElementContainer != null) {
                        foreach (ILayoutableDiagramElementContainer container in diaNode.ElementContainer.getDiagramElementContainers()) { 
                            if (!container.ShapeContainer[LCFlags.LAYOUT_EXCLUDED] && graphElements.ContainsKey(container.ShapeContainer)) {
                                GraphElementInfo gInfo = (GraphElementInfo) graphElements[container.ShapeContainer];
                                graphElements.Remove(container.ShapeContainer);
                                deletingIds.Add(gInfo.Id);
                                diagramElements.Remove(gInfo.Id);
                            }
                        }
                    }
                }
            }
            // The engine is told only after both maps are cleaned, and only ids that were actually
            // mapped are passed.
            layoutManager.selectedGroupDeleted(deletingIds);
        }

        /// <summary>
        /// Refreshes the infos of mapped elements and informs the engine. No reply is applied, so
        /// nothing on the diagram moves here.
        /// </summary>
        public virtual void selectedGroupUpdated(ICollection updatedElements) {
            InfoStore updatingInfoStore = createInfoStoreFrom(updatedElements, false, true, false, null);
	        layoutManager.selectedGroupUpdated(updatingInfoStore);
        }

        /// <summary>
        /// Full layout: resets every link label to free placement, runs the current algorithm, and
        /// applies the result. Afterwards every vertex that has modification freedom gets fully
        /// ordered placement, which affects later requests rather than this one.
        /// </summary>
        public virtual void doLayout(bool forPrint) {
            linkDescriptors();
            LayoutRequest lRequest = LayoutFactoryManager.EventFactory.createLayoutRequest();
            lRequest.AlgorithmHandler = propManager.CurrentAlgorithm;
            InfoStore replyingInfoStore = layoutManager.doLayout(lRequest);
            applyResponseInfoStore(replyingInfoStore, null, false);
            forceLayouting(graphElements.Values.GetEnumerator());
        }

        /// <summary>
        /// A null collection resets the labels of every link and passes null ids to orderEdges.
        /// Otherwise only the given links, minus ignored or unmapped ones, have their labels reset
        /// and are passed in the given order. The reordered edges are applied like any reply.
        /// </summary>
        public virtual void routeLinks(ICollection diagramLinks) {
            InfoStore orderedEdges = null;
            IList orderedEdgesIDs = null;
            if (diagramLinks != null) {
                orderedEdgesIDs = new ArrayList();
                foreach (IDLink diaLink in diagramLinks) {
                    if (elementsIgnoredToLayout.Contains(diaLink.Kind))
                        continue;
                    linkDescriptorsForDefault(diaLink);
                    EdgeInfo link = (EdgeInfo) graphElements[diaLink];
                    if (link != null)
                        orderedEdgesIDs.Add(link.Id);
                }
            } else {
	            linkDescriptors();
            }

            orderedEdges = layoutManager.orderEdges(orderedEdgesIDs, false);
            applyResponseInfoStore(orderedEdges, null, false);
        }

        /// <summary>
        /// Lays out around the given nodes only; links and other elements in the collection are
        /// ignored. Vertex ids of mapped, non-ignored nodes define the partial layout. Their mapped
        /// label nodes are collected only for the forceLayouting pass, and labels of links
        /// connected to each node are reset to free placement first.
        /// </summary>
        public virtual void doPartialLayout(ICollection elements) {
            ArrayList definingVertices = new ArrayList();
            ArrayList definingVerticesIDs = new ArrayList();
            foreach (IDElement diaEl in elements) { 
                if (diaEl is IDNode) {
                	IDNode node = (IDNode) diaEl;
	                if (elementsIgnoredToLayout.Contains(node.Kind))
    	                continue;
	        		// A node that is not ignored but was never mapped, such as a caption, is skipped.
	        		VertexInfo vertex = (VertexInfo) graphElements[node];
	        		if (vertex == null)
	        		    continue;
                	definingVerticesIDs.Add(vertex.Id);
                	definingVertices.Add(vertex);
                    foreach (IDNode label in node.getNodeLabels()) {
                        object lbl = graphElements[label];
                        if( lbl != null )
                            definingVertices.Add(lbl);
                    }
                    foreach (IDLink diaLink in Diagram.getConnectedLinks(node)) {
                        linkDescriptorsForDefault(diaLink);
                    }
                }
            }

            InfoStore replyingInfoStore = layoutManager.doPartialLayout(definingVerticesIDs);
            applyResponseInfoStore(replyingInfoStore, null, false);
            forceLayouting(definingVertices.GetEnumerator());
        }

        /// <summary>
        /// The enumerator may also yield edge infos, as it does for graphElements.Values; only
        /// vertices whose modification freedom is true switch to fully ordered placement.
        /// </summary>
        private void forceLayouting(IEnumerator existingVertices) {
            while (existingVertices.MoveNext())  {
                GraphElementInfo ginfo = (GraphElementInfo) existingVertices.Current;
                if (ginfo is VertexInfo) {
                    VertexInfo vertex = (VertexInfo) ginfo;
                    if (vertex.Constraints.getBoolConstraint(ConstraintSetConstants.MODIFICATION_FREEDOM_CONSTRAINT))
                        vertex.Constraints.setConstraint(ConstraintSetConstants.PLACEMENT_FREEDOM_CONSTRAINT, FULLY_ORDERED_PLACEMENT);
                }
            }
        }

        /// <summary>
        /// Re-lays out the contents nested in one node, using a request rooted at its vertex id.
        /// Unmapped nodes are left alone.
        /// </summary>
        public virtual void layoutInnerSubstructure(IDNode diagnode) {
            VertexInfo vertex = (VertexInfo) graphElements[diagnode];
            if (vertex == null)
                return;

            LayoutRequest lRequest = LayoutFactoryManager.EventFactory.createLayoutRequest();
            lRequest.RootId = vertex.Id;
            lRequest.AlgorithmHandler = propManager.CurrentAlgorithm;

            InfoStore replyingInfoStore = layoutManager.doInnerLayout(lRequest);
	        applyResponseInfoStore(replyingInfoStore, null, false);

        }


        /// <summary>
        /// Applies an engine reply in three passes. The first pass writes vertex geometry to nodes
        /// and records vertices for shape containers. The second writes edges to links, except
        /// unmapped links and those in soonLayoutedShapes. The third collects elements whose
        /// current bounds differ from the replied rectangle, which then go back to the engine.
        /// </summary>
        private void applyResponseInfoStore(InfoStore replyingInfoStore, Hashtable linkInfo, bool setDefaultPositionPrescription) {
            if (replyingInfoStore == null)
                return;
            IEnumerator hierarchyMembers = replyingInfoStore.VerticesInfosAccordingToHierarchy;
            if (hierarchyMembers != null) {
                while (hierarchyMembers.MoveNext()) { 
                    VertexInfo vertex = (VertexInfo) hierarchyMembers.Current;
		            // Vertex ids with no diagram object are skipped.
		            object dobj = diagramElements[vertex.Id];
	    	        if (dobj != null) {
    	    	        if (dobj is IDNode) {
        	            	updateDiagramElement(vertex, (IDNode) dobj);
	                    } else if (dobj is ILayoutableShapeContainer) {
        	            	updateDiagramShapeContainer(vertex, (ILayoutableShapeContainer) dobj);
    	                }
            	    }
                }
            }
            ICollection edges = replyingInfoStore.edgeInfos();
            if (edges != null) {
                foreach (EdgeInfo einfo in edges) {
                    IDLink dlink = (IDLink) diagramElements[einfo.Id];
                    if (dlink == null || soonLayoutedShapes.ContainsKey(dlink))
                        continue;
                    updateDiagramLink(einfo, dlink, linkInfo);
                }
            }
            // Rectangles are compared after the first pass, so a node whose setBounds or parent
            // rebasing gave different bounds from the replied rectangle is collected here.
            IList reshapedElements = new ArrayList();

            hierarchyMembers = replyingInfoStore.VerticesInfosAccordingToHierarchy;
            if (hierarchyMembers != null) { 
                while (hierarchyMembers.MoveNext()) { 
                    VertexInfo vertex = (VertexInfo) hierarchyMembers.Current;
                    object dobj = diagramElements[vertex.Id];
                    Rectangle rect = new Rectangle(vertex.X, vertex.Y, vertex.Width, vertex.Height);
                    Rectangle nodeBounds = rect;
                    if(dobj != null && dobj is IDNode) {
                        Rectangle currentBounds = ((IDNode)dobj).LayoutItem.getBounds();
                        if(!currentBounds.Equals(nodeBounds))
                            reshapedElements.Add(dobj);
                    } else if(dobj != null && dobj is ILayoutableShapeContainer) {
                        if(!((ILayoutableShapeContainer)dobj).getBounds().Equals(nodeBounds))
                            reshapedElements.Add(dobj);
                    }
                }
            }

            // The depth counter bounds this recursion. Calls at levels 1 to 3 send collected
            // elements as a new reshape. At level 4 they are only reported through
            // selectedGroupUpdated, which applies no reply and so ends the chain. The finally
            // block restores the counter even if a call throws.
            ++recursionLevel; // to avoid stack overflow
            try {
                if (recursionLevel > 3) {
                    selectedGroupUpdated(reshapedElements);
                } else if (reshapedElements.Count > 0) {
                    selectedGroupReshaped(reshapedElements, setDefaultPositionPrescription);
                }
            }
            finally {
                --recursionLevel;
            }
        }
        
        /// <summary>
        /// Builds a store of shape container vertices only, refreshed from each container's current
        /// bounds.
        /// </summary>
        private InfoStore createInfoStoreNoLinks(ICollection elements) {
            InfoStore result = LayoutFactoryManager.GraphElementFactory.createInfoStore();

            foreach (IDNode node in elements) {
                if (node.ElementContainer != null) {
                    foreach (ILayoutableDiagramElementContainer container in node.ElementContainer.getDiagramElementContainers()) { 
                        if (!container.ShapeContainer[LCFlags.LAYOUT_EXCLUDED] && graphElements.ContainsKey(container.ShapeContainer)) {
                            VertexInfo v = createVertexInfoFrom(container.ShapeContainer);
                            result.addVertexInfo(v);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sorts each element into the store by type. A label node anchored on a link refreshes
        /// that link's edge and records the label in linkInfo. Other nodes get new infos when
        /// insideSelection is true, and otherwise refresh their vertex and mapped containers. Shape
        /// containers count only outside a selection. Links get a new edge or a refreshed one.
        /// </summary>
        private InfoStore createInfoStoreFrom(ICollection elements, bool insideSelection, bool validCoordinates, bool setDefaultPositionPrescription, Hashtable linkInfo) {
            InfoStore result = LayoutFactoryManager.GraphElementFactory.createInfoStore();
            foreach (object diobj in elements) {
                if (diobj is IDNode) {
                    IDNode diaNode = (IDNode) diobj;
                    if (diaNode.IsLabelNode && diaNode.Anchor is IDLink) {
                        IDLink diaLink = (IDLink) diaNode.Anchor;
                        if (graphElements.ContainsKey(diaLink)) {
                            EdgeInfo link = (EdgeInfo) graphElements[diaLink];
                          	if (linkInfo != null) {
                          		Hashtable eboxes;
                          		if (linkInfo.ContainsKey(diaLink)) {
                          			eboxes = (Hashtable) linkInfo[diaLink];
                          		} else {
                          			eboxes = new Hashtable();
                          			linkInfo[diaLink] = eboxes;
                        		}
                        		// The inner table acts as a set of label shapes for this link;
                        		// updateDiagramLinkShape moves only the labels listed in it.
                        		eboxes[diaNode.NodeShape] = diaNode.NodeShape;
                        	}
                            // Edges of unmapped links are not added, so a label whose link was
                            // never mapped contributes nothing.
                            createEdgeInfoFrom(diaLink, link, true);
                            result.addEdgeInfo(link);
                        }
                    } else if (insideSelection) {
                        // validCoordinates is passed both as the position-valid flag and as the
                        // default-position flag. The call returns null for an already mapped node,
                        // which then adds nothing.
                        IList nodeResult = createInfoListFrom(diaNode, validCoordinates, validCoordinates);
                        if(nodeResult != null) { 
                            IEnumerator nrEnum = nodeResult.GetEnumerator();
                            while (nrEnum.MoveNext()) { 
                                GraphElementInfo gobj = (GraphElementInfo) nrEnum.Current;
                                if (gobj != null) {
                                    if (gobj is VertexInfo) { 
                                        result.addVertexInfo((VertexInfo)gobj);
                                    } else {
                                        result.addEdgeInfo((EdgeInfo)gobj);
                                    }
                                }
                            }
                        }   
                    } else {
                        // Outside a selection only nodes that already have a vertex contribute;
                        // nodes without one are skipped.
                        VertexInfo ginfo = createVertexInfoFrom(diaNode, setDefaultPositionPrescription);
                        if(ginfo != null) { 
                            result.addVertexInfo(ginfo);
                            if (diaNode.ElementContainer != null) {
                                foreach (ILayoutableDiagramElementContainer container in diaNode.ElementContainer.getDiagramElementContainers()) { 
                                    if (!container.ShapeContainer[LCFlags.LAYOUT_EXCLUDED] && graphElements.ContainsKey(container.ShapeContainer)) {
                                        VertexInfo v = createVertexInfoFrom(container.ShapeContainer);
                                        result.addVertexInfo(v);
                                    }
                                }
                            }
                        }
                    }		    
                } else if (!insideSelection && diobj is ILayoutableShapeContainer && !(diobj is IDLink)) {
                    ILayoutableShapeContainer shapeCont = (ILayoutableShapeContainer) diobj;
                    result.addVertexInfo(createVertexInfoFrom(shapeCont));
                } else if (diobj is IDLink) {
                    IDLink diaLink = (IDLink) diobj;
                    if (linkInfo != null) {
                        Hashtable lBoxes;
                        if (linkInfo.ContainsKey(diaLink)) {
                            lBoxes = (Hashtable) linkInfo[diaLink];
                        } else {
                            lBoxes = new Hashtable();
                            linkInfo[diaLink] = lBoxes; 
                        }
                        // Every label of a link that is itself in the request is recorded, so all
                        // of that link's labels may be moved.
                        foreach (ILinkLabelInfo linfo in diaLink.LinkShape.GetLabelsInfos()) {
                            INodeShape nshape = linfo.getLabel();
                            lBoxes[nshape] = nshape;
                        }
                    }
                    EdgeInfo edgeInfo = null;
                    // Inside a selection a new edge is created; createEdgeInfoFrom(diaLink) yields
                    // null if the link is already mapped or an end is unmapped.
                    if (insideSelection) { 
                        edgeInfo = createEdgeInfoFrom(diaLink);
                        result.addEdgeInfo(edgeInfo);
                    } else {
                        edgeInfo = (EdgeInfo) graphElements[diaLink];
                        if (edgeInfo != null) { 
                            createEdgeInfoFrom(diaLink, edgeInfo, true);
                            result.addEdgeInfo(edgeInfo);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the stored vertex with the engine's vertex but carries over the old constraint
        /// set, so constraints set on this side survive the round trip. The node's geometry is
        /// applied next, and its mapped containers' vertices are refreshed from their current
        /// bounds. Returns whether the node's final bounds differ from the requested rectangle.
        /// </summary>
        private bool updateDiagramElement(VertexInfo vertex, IDNode node) {
            ConstraintSet replyingConstraint = ((VertexInfo) graphElements[node]).Constraints;
            graphElements[node] = vertex;
            vertex.Constraints = replyingConstraint;
            bool changed = updateDiagramNode(vertex, node);
            if (node.ElementContainer != null) { 
                foreach (ILayoutableDiagramElementContainer container in node.ElementContainer.getDiagramElementContainers()) {                 
                    ILayoutableShapeContainer shapeCont = container.ShapeContainer;
                    if (!shapeCont[LCFlags.LAYOUT_EXCLUDED] && graphElements.ContainsKey(shapeCont))
                        createVertexInfoFrom(container.ShapeContainer, (VertexInfo) graphElements[shapeCont]);
                }
            }
            return changed;
        }

        private bool updateDiagramLink(EdgeInfo edge, IDLink link, Hashtable linkInfo)  {
            return updateDiagramLinkShape(edge, link, linkInfo);
        }

        /// <summary>
        /// Stores the engine's vertex for the container; the container's own geometry is left
        /// unchanged.
        /// </summary>
        private bool updateDiagramShapeContainer(VertexInfo vertex, ILayoutableShapeContainer container) {
            graphElements[container] = vertex;
            return updateDiagramShapeContainer(container, vertex);
        }

        /// <summary>
        /// Maps a shape container for the first time, parented to the vertex of the node it belongs
        /// to, which must already be mapped. Autocentering and the dependent flag are set. Returns
        /// null if the container was already mapped.
        /// </summary>
        private IList createInfoListFrom(ILayoutableShapeContainer container, IDNode toAffix, bool setDefaultPositionPrescription) {
            IList result = new ArrayList();
            if (graphElements.ContainsKey(container))
                return null;
            VertexInfo parentlessChild = LayoutFactoryManager.GraphElementFactory.createVertexInfo(layoutManager.IdGenerator.WhiteId);
            parentlessChild.ParentId = ((VertexInfo) graphElements[toAffix]).Id;
            createVertexInfoFrom(container, parentlessChild);
            graphElements[container] = parentlessChild;
            diagramElements[parentlessChild.Id] = container;
            ConstraintSet currentConstraints = parentlessChild.Constraints;
            currentConstraints.setConstraint(ConstraintSetConstants.AUTOCENTERING_CONSTRAINT, true);
            currentConstraints.setConstraint(DEPENDENT_CONSTRAINT, true);
            result.Add(parentlessChild);
            return result;
        }

        /// <summary>
        /// Maps a node for the first time; returns null if it is already mapped. Its anchor is
        /// mapped first, recursively, so parent infos come earlier in the returned list and the
        /// parent id can be read from graphElements. Non-label nodes hang from their anchor's shape
        /// container, or from the anchor node itself when that container is layout-excluded. Label
        /// nodes hang from their anchor directly.
        /// </summary>
        private IList createInfoListFrom(IDNode node, bool validPosition, bool setDefaultPositionPrescription) {
            ArrayList result = new ArrayList();
            if (graphElements.ContainsKey(node))
                return null;
            VertexInfo graphVertex = LayoutFactoryManager.GraphElementFactory.createVertexInfo(layoutManager.IdGenerator.WhiteId);
            IDElement anchor = node.Anchor;
            // It could be a detached label
            if (anchor.Parent == null)
                anchor = null;
            
            if (anchor != null) {
                if (graphElements[anchor] == null) {
                    if (anchor is IDNode) {
                        IList resInfo = createInfoListFrom((IDNode) anchor, validPosition, setDefaultPositionPrescription);
                        if (resInfo != null) 
                            result.AddRange(resInfo);
                    } else {
                        // A link anchor gets a new edge; both of its ends must already be mapped
                        // for one to be created.
                        result.Add(createEdgeInfoFrom((IDLink)anchor));
                    }
                }
                if (!node.IsLabelNode) {
                    // For non-label nodes the anchor is cast to IDNode, so such nodes are expected
                    // to be anchored on nodes.
                    IDNode anchorNode = (IDNode) anchor;
                    if (anchorNode.ElementContainer != null) { 
                        ILayoutableShapeContainer shapeCont = anchorNode.ElementContainer.getDiagramElementContainer(node).ShapeContainer;
                        if (shapeCont[LCFlags.LAYOUT_EXCLUDED]) { // Style diagrams
                            graphVertex.ParentId = ((VertexInfo) graphElements[anchorNode]).Id;
                        } else {
                            if (graphElements[shapeCont] == null) { 
                                IList pinfo = createInfoListFrom(shapeCont, anchorNode , validPosition);
                                if(pinfo != null)
                                    result.AddRange(pinfo);
                            }
                            // The container is mapped just above, so its vertex is present when
                            // the parent id is read.
                            graphVertex.ParentId = ((VertexInfo) graphElements[shapeCont]).Id;
                        }
                    }
                } else {
                    graphVertex.ParentId = ((VertexInfo) graphElements[anchor]).Id;
                }
            }
            createVertexInfoFrom(node, graphVertex, setDefaultPositionPrescription);
            // Non-label nodes always count as validly positioned; labels keep the caller's flag.
            // Example: a label with validPosition false stays invalid and gets fully ordered
            // placement below.
            validPosition = validPosition || !node.IsLabelNode;
            graphVertex.PositionisValid = validPosition;
            graphElements[node] = graphVertex;
            
            diagramElements[graphVertex.Id] = node;
            ConstraintSet currentConstraints = graphVertex.Constraints;

            // This false value is overwritten further down by the NO_POSITION_SPECIFIED flag, so
            // the final autocentering setting always follows that flag.
            currentConstraints.setConstraint(ConstraintSetConstants.AUTOCENTERING_CONSTRAINT, false);
            if (node.LatteralSideConnected)
                currentConstraints.setConstraint(ConstraintSetConstants.SIDE_FIXED_CONSTRAINT, true);
            if (node.LinkOrthogonalAttached)
                currentConstraints.setConstraint(ConstraintSetConstants.RESTRICTED_ORTHOGONAL_CONSTRAINT, true);
            if (node.HasCircleFigure)
                currentConstraints.setConstraint(ConstraintSetConstants.SHOULD_BE_CIRCLE_CONSTRAINT, true);

            if (node.IsLabelNode) {
                currentConstraints.setConstraint(ConstraintSetConstants.MODIFICATION_FREEDOM_CONSTRAINT, true);
                if (!validPosition)
                    currentConstraints.setConstraint(ConstraintSetConstants.PLACEMENT_FREEDOM_CONSTRAINT, FULLY_ORDERED_PLACEMENT);
            } else {
                // The hook runs after the vertex is registered in both maps and only for non-label
                // nodes.
                setSpecificConstraints(node);
            }
            
            currentConstraints.setConstraint(ConstraintSetConstants.AUTOCENTERING_CONSTRAINT, currentConstraints.getBoolConstraint(ConstraintSetConstants.NO_POSITION_SPECIFIED));
            
            result.Add(graphVertex);

            return result;
        }
        
        /// <summary>
        /// Empty by default; subclasses may add node-specific constraints here.
        /// </summary>
        protected virtual void setSpecificConstraints(IDNode node)
        {
        }

        /// <summary>
        /// Refreshes an existing vertex from the node's current bounds; returns null for unmapped
        /// nodes, which callers treat as "skip".
        /// </summary>
        private VertexInfo createVertexInfoFrom(IDNode node, bool setDefaultPositionPrescription) {
            VertexInfo result = (VertexInfo) graphElements[node];
            if (result != null)
                createVertexInfoFrom(node, result, setDefaultPositionPrescription);
            return result;
        }

        /// <summary>
        /// Same as the node variant, for shape containers.
        /// </summary>
        private VertexInfo createVertexInfoFrom(ILayoutableShapeContainer container) {
            VertexInfo result = (VertexInfo) graphElements[container];
            if (result != null)
                createVertexInfoFrom(container, result);
            return result;
        }

        /// <summary>
        /// Creates and registers an edge for a link that is not mapped yet. It returns null if the
        /// link is already mapped or either end has no info. Orthogonal links get modification
        /// freedom and lose the side-fixed constraint.
        /// </summary>
        private EdgeInfo createEdgeInfoFrom(IDLink diaLink) {
            if (graphElements.ContainsKey(diaLink))
                return null;
            EdgeInfo result = LayoutFactoryManager.GraphElementFactory.createEdgeInfo(layoutManager.IdGenerator.WhiteId);

            IDElement source = diaLink.Source;            
            IDElement destination = diaLink.Destination;
            
            GraphElementInfo sourceInfo = (GraphElementInfo) graphElements[source];
            GraphElementInfo destinationInfo = (GraphElementInfo) graphElements[destination];
            
            if (sourceInfo == null || destinationInfo == null) // a link end may be an element that is not layouted in this diagram
                return null;
            
            result.StartElementId = sourceInfo.Id;
            result.EndElementId = destinationInfo.Id;
            createEdgeInfoFrom(diaLink, result, true);

            if(diaLink.Orthogonal) {
                ConstraintSet currentConstraints = result.Constraints;
                currentConstraints.setConstraint(ConstraintSetConstants.MODIFICATION_FREEDOM_CONSTRAINT, true);
                currentConstraints.setConstraint(ConstraintSetConstants.SIDE_FIXED_CONSTRAINT, false);
            }
            
            graphElements[diaLink] = result;
            diagramElements[result.Id] = diaLink;
            return result;
        }

        /// <summary>
        /// Rebuilds the body and labels of an already mapped edge; unmapped links yield null.
        /// </summary>
        private EdgeInfo createEdgeInfoFrom(IDLink diaLink, bool validLocation) {
            EdgeInfo result = (EdgeInfo) graphElements[diaLink];
            if (result != null)
                createEdgeInfoFrom(diaLink, result, validLocation);
            return result;
        }

        /// <summary>
        /// Copies the layout item's bounds into the vertex. A non-rectangular item also gets an
        /// Area wrapping a clone of the item; rectangular ones get null. The default-position flag
        /// only adds a placement constraint and never clears one.
        /// </summary>
        private void createVertexInfoFrom(IDNode node, VertexInfo vertex, bool setDefaultPositionPrescription) {
            ILayoutItem item = node.LayoutItem;
            vertex.Area = item.isRectangular() ? null : new ShapeImpl(item.clone());
            Rectangle rect = item.getBounds();
            vertex.setPosition(rect.Location);
            vertex.Width = rect.Width;
            vertex.Height = rect.Height;
            ConstraintSet currentConstraints = vertex.Constraints;
            if (setDefaultPositionPrescription) 
                currentConstraints.setConstraint(ConstraintSetConstants.PLACEMENT_FREEDOM_CONSTRAINT, DEFAULT_POSITION_PLACEMENT);
        }

        /// <summary>
        /// Containers are always treated as rectangular, so Area is cleared.
        /// </summary>
        private void createVertexInfoFrom(ILayoutableShapeContainer container, VertexInfo vertex) { 
            vertex.Area = null;
            Rectangle rect = container.getBounds();
            vertex.setPosition(rect.Location);
            vertex.setSize(rect.Size);
        }

        /// <summary>
        /// Reports a change without touching the container.
        /// </summary>
        private bool updateDiagramShapeContainer(ILayoutableShapeContainer container, VertexInfo vertex) {
            return true; // shape containers don't change here
        }

        /// <summary>
        /// Writes a vertex's geometry to its node. A compound vertex uses its Area bounds, others
        /// use X, Y, Width and Height. A mapped parent rebases the position: the child's offset
        /// from the parent's stored vertex is added to the parent's current diagram bounds.
        /// Example: parent shown at (100,50), parent vertex at (10,10), child vertex at (30,40)
        /// gives (120,80). Returns true when the bounds read back differ from the requested
        /// rectangle.
        /// </summary>
        private bool updateDiagramNode(VertexInfo vertex, IDNode node) {
            if (elementsIgnoredFromLayout.Contains(node.Kind))
                return false;
            Rectangle rect = Rectangle.Empty;
            if (vertex.Compound)
                rect = vertex.Area.getBounds();
            else
                rect = new Rectangle(vertex.X, vertex.Y, vertex.Width, vertex.Height);
            if(vertex.ParentId != null && diagramElements.ContainsKey(vertex.ParentId)) {
                Rectangle rectangleOfParent = Rectangle.Empty;
                object oparent = diagramElements[vertex.ParentId];
                if (oparent is IDNode)
                    rectangleOfParent = ((IDNode) oparent).LayoutItem.getBounds();
                else 
                    rectangleOfParent = ((ILayoutableShapeContainer) oparent).getBounds();
                VertexInfo oldvparent = (VertexInfo) graphElements[oparent];
                Rectangle parent = new Rectangle(oldvparent.X, oldvparent.Y, oldvparent.Width, oldvparent.Height);
                rect.Location = new Point((rectangleOfParent.X + vertex.X - parent.X), (rectangleOfParent.Y + vertex.Y - parent.Y));
            }
            node.LayoutItem.setBounds(rect);
            ((VertexInfo) graphElements[node]).readFrom(vertex);
            return !node.LayoutItem.getBounds().Equals(rect);
        }
                            
        /// <summary>
        /// Unpacks an engine edge onto a link. Leading and trailing boxes are peeled off in the
        /// order createEdgeInfoFrom built them: source box, then start decoration at the front, and
        /// destination box, then end decoration at the back. The remaining line segments become the
        /// link's points. Events stay locked meanwhile. The finally block unlocks and fires the
        /// change event on every path after willChange, including the early returns for a missing
        /// shape or an empty body.
        /// </summary>
        private bool updateDiagramLinkShape(EdgeInfo edge, IDLink diaLink, Hashtable linkInfo) {
            int defPos = 0, defMax = edge.Body.Count - 1;
            if (elementsIgnoredFromLayout.Contains(diaLink.Kind))
                return false;
            ((IShape) diaLink).willChange();
            try {
                ((IShape) diaLink).EventsLocked = true;
                ILinkShape lShape = diaLink.LinkShape;
                if (lShape == null)
                    return false;
                if (edge.Body.Count == 0)
                    return false;
                
                if (edge.Body[defPos] is EdgeSegmentStableBox) {
                    EdgeSegmentStableBox pathSegment = (EdgeSegmentStableBox) edge.Body[defPos];
                    if (!diaLink.SourceBoxSize.IsEmpty)
                        diaLink.SourceBoxLocation = pathSegment.getBoundsTo(Rectangle.Empty).Location;
                    defPos++;
                }
                if (edge.Body[defPos] is EdgeSegmentRotatedBox) {
                    EdgeSegmentRotatedBox pathSegment = (EdgeSegmentRotatedBox) edge.Body[defPos];
                    if(lShape.LinkStyle.AutomaticStartDecoration != null) { 
                        lShape.LinkStyle.AutomaticStartDecoration.setCenter(pathSegment.CenterX, pathSegment.CenterY);
                        lShape.LinkStyle.AutomaticStartDecoration.setRotationAngle((float) Util.getAngleDegrees(pathSegment.SinRA, pathSegment.CosRA));
                    }
                    defPos++;
                }
                if (edge.Body[defMax] is EdgeSegmentStableBox) {
                    EdgeSegmentStableBox pathSegment = (EdgeSegmentStableBox) edge.Body[defMax];
                    if (!diaLink.DestinationBoxSize.IsEmpty)
                        diaLink.DestinationBoxLocation = pathSegment.getBoundsTo(Rectangle.Empty).Location;
                    defMax--;
                }  
                if (edge.Body[defMax] is EdgeSegmentRotatedBox) {
                    EdgeSegmentRotatedBox pathSegment = (EdgeSegmentRotatedBox) edge.Body[defMax];
                    if(lShape.LinkStyle.AutomaticEndDecoration != null) { 
                        lShape.LinkStyle.AutomaticEndDecoration.setCenter(pathSegment.CenterX, pathSegment.CenterY);
                        lShape.LinkStyle.AutomaticEndDecoration.setRotationAngle((float) Util.getAngleDegrees(pathSegment.SinRA, pathSegment.CosRA));
                    }
                    defMax--;
                }

                ArrayList points = new ArrayList();
                
                // Points are the first line's OutPoint followed by each line's InPoint, the same
                // convention calculateLink uses.
                points.Add(((EdgeSegmentLine) edge.Body[defPos]).OutPoint);

                for (int i = defPos; i <= defMax; i++) {
                    EdgeSegmentLine pathSegment = (EdgeSegmentLine) edge.Body[i];
                    points.Add(pathSegment.InPoint);
                }
                lShape.setPoints(points);
           
                // Label descriptors are paired with the link's label infos by position, so the
                // reply must keep the order built in createEdgeInfoFrom. A label is moved when no
                // linkInfo was given, when the link has no entry in it, or when its shape is
                // listed there.
                if (edge.LabelDescriptors != null) {
                   IEnumerator enabled = edge.LabelDescriptors.GetEnumerator(); 
                   foreach(ILinkLabelInfo enodeInfo in diaLink.LinkShape.GetLabelsInfos()) {
                       enabled.MoveNext();
                       LabelDescriptor label = (LabelDescriptor) enabled.Current;
                       INodeShape nodeShape = enodeInfo.getLabel();
                       if(linkInfo == null || !linkInfo.ContainsKey(diaLink) || ((Hashtable)linkInfo[diaLink]).ContainsKey(nodeShape)) { 
                           nodeShape.Location = new Point(label.X, label.Y);
                           nodeShape.Size = new Size(label.Width, label.Height);
                       }
                   }
                }
            } finally {
                ((IShape) diaLink).EventsLocked = false;
                ((IShape) diaLink).changed(SHAPE_CHANGED_EVENT);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds an edge's body from the link's current polyline, with one line segment per pair
        /// of consecutive points, so n points give n-1 lines. Insertions at index 0 push the start
        /// decoration behind the source box. Example: 4 points with every extra give [source box,
        /// start decoration, 3 lines, end decoration, destination box], 7 entries. A link without a
        /// shape leaves the edge unchanged.
        /// </summary>
        private void createEdgeInfoFrom(IDLink diaLink, EdgeInfo edge, bool validLocation) {
            ArrayList bodyPaths = new ArrayList();
            ILinkShape linkShape = diaLink.LinkShape;
            if (linkShape == null)
                return;

            for (int i = 1; i < linkShape.PointCount; i++) {
                Point startPoint = linkShape.getPointAt(i - 1);
                Point endPoint = linkShape.getPointAt(i);
                EdgeSegmentLine pathSegment = LayoutFactoryManager.GraphElementFactory.createEdgeSegmentLine(startPoint, endPoint);
                bodyPaths.Add(pathSegment);
            }

            ConstraintSet currentConstraints = edge.Constraints;
            // The restricted-orthogonal constraint mirrors validLocation, so false also clears it.
            currentConstraints.setConstraint(ConstraintSetConstants.RESTRICTED_ORTHOGONAL_CONSTRAINT, validLocation);

            if (linkShape.LinkStyle.AutomaticStartDecoration != null) {
                EdgeSegmentRotatedBox pathSegment = LayoutFactoryManager.GraphElementFactory.createEdgeSegmentRotatedBox();
                pathSegment.setSize(linkShape.LinkStyle.AutomaticStartDecoration.getOriginalSize().ToSize());
                pathSegment.Affixment = START_AFFIXMENT;
                bodyPaths.Insert(0, pathSegment);
            }
            
            if (!diaLink.SourceBoxSize.IsEmpty) {
                EdgeSegmentStableBox pathSegment = LayoutFactoryManager.GraphElementFactory.createEdgeSegmentStableBox();
                pathSegment.setSize(diaLink.SourceBoxSize);
                bodyPaths.Insert(0, pathSegment);
            }

            if (linkShape.LinkStyle.AutomaticEndDecoration != null) {
                EdgeSegmentRotatedBox pathSegment = LayoutFactoryManager.GraphElementFactory.createEdgeSegmentRotatedBox();
                pathSegment.setSize(linkShape.LinkStyle.AutomaticEndDecoration.getOriginalSize().ToSize());
                pathSegment.Affixment = END_AFFIXMENT;
                bodyPaths.Add(pathSegment);
            }
            if (!diaLink.DestinationBoxSize.IsEmpty) {
                EdgeSegmentStableBox pathSegment = LayoutFactoryManager.GraphElementFactory.createEdgeSegmentStableBox();
                pathSegment.setSize(diaLink.DestinationBoxSize);
                bodyPaths.Add(pathSegment);
            }

            edge.Body = bodyPaths;

	        IList labelDescriptors = new ArrayList();

            // Descriptors are cached in layoutLabels under the label shape's hash code and reused
            // on every rebuild. Shapes that report the same hash code therefore get the same
            // descriptor.
            foreach (ILinkLabelInfo diaLabelInfo in diaLink.LinkShape.GetLabelsInfos()) {
                LabelDescriptor nodeLabel = null;
                if (layoutLabels.ContainsKey(diaLabelInfo.getLabel().GetHashCode())) {
                    nodeLabel = (LabelDescriptor) layoutLabels[diaLabelInfo.getLabel().GetHashCode()];
                } else {
                    nodeLabel = LayoutFactoryManager.GraphElementFactory.createLabelInfo();
                    layoutLabels[diaLabelInfo.getLabel().GetHashCode()] = nodeLabel;
                }
                    
                nodeLabel.setPosition(diaLabelInfo.getLabel().DisplayBox.Location);
                nodeLabel.setSize(diaLabelInfo.getLabel().DisplayBox.Size);
                ConstraintSet labelConstraints = nodeLabel.Constraints;

                // Labels the user placed keep user placement; the others are free to move.
                if (diaLabelInfo.getLabel().UserLocation)
                    labelConstraints.setConstraint(LABEL_PLACEMENT_CONSTRAINT, LABEL_USER_PLACEMENT);
                else
                    labelConstraints.setConstraint(LABEL_PLACEMENT_CONSTRAINT, LABEL_FREE_PLACEMENT);

                // Each position sets a side (source, destination or center) and a priority flag:
                // the T variants set it true, the B variants false. Any other position leaves both
                // constraints as they were.
                switch (diaLabelInfo.getPosition()) {
                case LinkLabelPosition.ST_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_SOURCE_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, true);
                    break;
                case LinkLabelPosition.SB_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_SOURCE_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, false);
                    break;
                case LinkLabelPosition.ET_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_DESTINATION_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, true);
                    break;
                case LinkLabelPosition.EB_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_DESTINATION_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, false);
                    break;
                case LinkLabelPosition.CT_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_CENTER_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, true);
                    break;
                case LinkLabelPosition.CB_POSITION:
                    labelConstraints.setConstraint(LABEL_SIDE_CONSTRAINT, LABEL_CENTER_SIDE);
                    labelConstraints.setConstraint(LABEL_PRIORITY_CONSTRAINT, false);
                    break;
                }
              
                labelDescriptors.Add(nodeLabel);
            }
            
            edge.LabelDescriptors = labelDescriptors;
        }

        /// <summary>
        /// Resets every label on the engine's edge for this link to free placement, so a following
        /// layout may move user-placed labels. Unmapped links or links the engine does not know are
        /// skipped, and any exception is swallowed.
        /// </summary>
        private void linkDescriptorsForDefault(IDLink dlink) { 
            try { 
                object obj = graphElements[dlink];
                if (obj != null && obj is EdgeInfo) {
                    EdgeInfo edge = (EdgeInfo) obj;
                    Edge iedge = layoutManager.getEdge(edge);
                    if (iedge != null) {
                        IList labels = (IList) iedge.Labels;
                        if (labels != null) {
                    	    IEnumerator enumeration = labels.GetEnumerator();
                    	    while (enumeration.MoveNext()) { 
                    	        Label label = (Label) enumeration.Current;
                                LabelDescriptor labeldesc = label.getDescriptor();
                                labeldesc.Constraints.setConstraint(LABEL_PLACEMENT_CONSTRAINT, LABEL_FREE_PLACEMENT);
                            }
                        }
                    }
                }
            } catch (Exception) {
                // ignore exceptions in layout constraints
            }
        }

        /// <summary>
        /// Applies the label reset to every link in the diagram.
        /// </summary>
        private void linkDescriptors() {
            foreach (IDElement delem in Diagram.Elements) {
                if (delem is IDLink) 
                    linkDescriptorsForDefault((IDLink) delem);
            }

        }
        
        /// <summary>
        /// Empty debugging hooks; subclasses may override them.
        /// </summary>
        public virtual void toggleLayoutDebugWindow() {}

        public virtual void debugPrint(string s) {}

        public virtual void debugClear() {}

    
        /// <summary>
        /// Constraint keys and values used alongside ConstraintSetConstants; the numbers are passed
        /// to the engine as they are.
        /// </summary>
        const double FULLY_ORDERED_PLACEMENT = 4d;
        const double DEFAULT_POSITION_PLACEMENT = 8d;
        const int DEPENDENT_CONSTRAINT = 32;

        const int LABEL_SIDE_CONSTRAINT = 0;
        const int LABEL_PLACEMENT_CONSTRAINT = 1;
        const int LABEL_PRIORITY_CONSTRAINT = 4;
        const double LABEL_FREE_PLACEMENT = 4d;
        const double LABEL_USER_PLACEMENT = 8d;
        const double LABEL_SOURCE_SIDE = 3d;
        const double LABEL_DESTINATION_SIDE = 16d;
        const double LABEL_CENTER_SIDE = 6d;

        /// <summary>
        /// Affixment values for the rotated boxes of the start and end decorations.
        /// </summary>
        const sbyte START_AFFIXMENT = 1;
        const sbyte END_AFFIXMENT = 2;

        /// <summary>
        /// Event code sent through changed() once a link's geometry has been written.
        /// </summary>
        const int SHAPE_CHANGED_EVENT = 3;

        /// <summary>
        /// Engine id to diagram object (node, link or shape container). graphElements maps the
        /// other way, from diagram object to info, and each insertion or removal updates both.
        /// layoutLabels caches label descriptors keyed by label shape hash codes.
        /// </summary>
        Hashtable diagramElements;
        Hashtable graphElements;
        Hashtable layoutLabels;

        /// <summary>
        /// Counts how deeply applyResponseInfoStore is nested through selectedGroupReshaped.
        /// </summary>
        int recursionLevel; // to avoid stack overflow
        IDDrawing diagram;

        LayoutManager layoutManager;
        /// <summary>
        /// One instance shared by every edge sent in a reshape request.
        /// </summary>
        EdgeReshapeInstructions cuttingEdgePredictor;
        LayoutPropertyManager propManager;
 
        // list of the types of all the diagram elements that must not be take in account when the layout is done
        IList elementsIgnoredToLayout;
        
        // list of the types of ALL the diagram elements that SHOULD NOT change their bounds during a layout
        // this list must contain all the types that are included in the elementsIgnoredToLayout list
        IList elementsIgnoredFromLayout;
        
        // this hashtable contains an array with links whose shapes were soon obtained by layouting, and thus it must not be layouted
        Hashtable soonLayoutedShapes = new Hashtable();

        private Elrevia.Together.Diagram.Layout.stub.TestImpl test;
    }
}
