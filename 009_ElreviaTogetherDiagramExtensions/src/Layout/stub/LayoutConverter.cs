/*
 * Connects diagram elements to a graph layout engine and carries geometry both ways. Two
 * hashtables map nodes, child containers and links to layout vertex and edge infos (d2g), and
 * layout ids back to those elements (g2d). Infos are built once from current diagram geometry,
 * refreshed before each request and sent to the layout manager in an InfoStore. The returned
 * geometry is then written back onto nodes, links and link labels. Most public entry points follow
 * the same order: build or refresh infos, call the manager, then run updateDiagramFromInfo.
 * Elements must get infos (selectedGroupCreated) before the other entry points can find them, and
 * the two ignored-class lists must be set before any entry point that reads them runs.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Layout.stub;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.nlayout.util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DiagramExtensions.Layout.stub
{
    /// <summary>
    /// Holds the mapping state for one diagram, identified by its uin. The layout manager, id
    /// generator and label descriptors are created once per instance and reused on every call.
    /// </summary>
    public class LayoutConverter
    {
        private static StreamWriter ourWriter = null;
		
		
        private Elrevia.Together.Diagram.Layout.stub.TestImpl myTestImpl;
        /// <summary>
        /// Used by Diagram to look the drawing up on each access; getDiagramUin returns it.
        /// </summary>
        private String myDiagramUin;
        /// <summary>
        /// Depth counter for updateDiagramFromInfo, which can re-enter itself through
        /// selectedGroupReshaped. Above 3 the chain switches to selectedGroupUpdated, which does
        /// not write back, so the chain stops there.
        /// </summary>
        private int myRecursionCount = 0;
        /// <summary>
        /// Created with this converter and handed to the layout manager; layout requests also take
        /// their default or current algorithm from it.
        /// </summary>
        private PropertyManagerImpl myPropertyManager = null;
        private LayoutManager myLayoutManager = null;
        /// <summary>
        /// One shared instruction, built in the constructor with TO_PLACE_LABELS on, and attached
        /// to every edge that goes through selectedGroupReshaped.
        /// </summary>
        private EdgeReshapeInstructions myPlaceLabelsInstruction = null;
        /// <summary>
        /// Supplies the WhiteId for every new vertex and edge info. The constructor also assigns it
        /// to the layout manager, so both sides use the same generator.
        /// </summary>
        private IdGenerator myIdGenerator = null;
        /// <summary>
        /// Links present as keys here keep their current geometry when edge results are written
        /// back in updateDiagramFromInfo.
        /// </summary>
        private Hashtable mySoonLayouted = new Hashtable();
        /// <summary>
        /// Result of getElementParent: the element whose info becomes the parent of a new vertex,
        /// and whether it was found through a referenced property (true) rather than as the
        /// ordinary diagram parent.
        /// </summary>
        private class DiagramElementParent
        {
            public bool isReferencedChild;
            public IDiagramElement myParent;
            public DiagramElementParent (IDiagramElement parent, bool referencedChild)
            {
                myParent = parent;
                isReferencedChild = referencedChild;
            }
        }
		
        /// <summary>
		/// Hashtable for port-graph mapping. Key -- port; value -- graph node.
		/// </summary>
        private Hashtable d2g = null;
		
        /// <summary>
		/// Hashtable for graph-port mapping. Key -- graph node; value -- port.
		/// </summary>
        private Hashtable g2d = null;
		
        /// <summary>
		/// Stores created label descritors. Key -- label's hashcode;
		/// </summary>
        private Hashtable labelsToDescriptors;
        
        /// <summary>
        /// List of ignored referekces registration classes
        /// </summary>
        private IList myIgnoredElementsTo;
        /// <summary>
        /// Registration classes whose nodes and links keep their geometry when layout results are
        /// written back. The list above instead keeps elements out of the requests sent to the
        /// layout engine.
        /// </summary>
        private IList myIgnoredElementsFrom;

        /// <summary>
        /// List of inheritance links registration classes
        /// </summary>
        private IList myInheritanceRegistrationClasses;

        /// <summary>
        /// List of  inheritance links
        /// </summary>
        private LinkedHashtable myInheritanceLinks;

        /// <summary>
        /// Current inheritance mode. New inheritance edges get HIERARCHICAL on and
        /// LINEAR_REPRESENTATION off only while this is true. It starts false.
        /// </summary>
        private bool myInheritanceRectilinear;

        /// <summary>
        /// The list is kept by reference, so later changes to it take effect. predictAffixedChild,
        /// calculateLink, selectedGroupDeleted, routeLinks and doPartialLayout read it without a
        /// null check.
        /// </summary>
        public virtual void setElementsIgnoredToLayout(IList ignored)
        {
            myIgnoredElementsTo = ignored;
        }
 
        public virtual void setElementsIgnoredFromLayout(IList ignored)
        {
            myIgnoredElementsFrom = ignored;
        }
        
 
        public void setSoonLayoutedShapes (Hashtable table)
        {
            // A null table becomes an empty one, so updateDiagramFromInfo can call ContainsKey
            // without checking for null.
            if (table == null)
            {
                mySoonLayouted = new Hashtable();
            }
            else
            {
                mySoonLayouted = table;
            }
        }
        
		
        /// <summary>
        /// Builds the layout manager for the diagram type derived from the metaclass, then gives it
        /// the id generator. Every other member assumes both are set. The ignored-element lists are
        /// not set here and must come through their setters.
        /// </summary>
        public LayoutConverter(String diagramUin, String diagramMetaclass, IList inheritanceRegistrationClasses)
        {
            myDiagramUin = diagramUin;
            d2g = new Hashtable();
            g2d = new Hashtable();
            this.labelsToDescriptors = new Hashtable();
            this.myPropertyManager = new PropertyManagerImpl(this);
            myInheritanceRegistrationClasses = inheritanceRegistrationClasses;
            myInheritanceRectilinear = false;
            myInheritanceLinks = new LinkedHashtable ();
            var lFactory = LayoutAccess.LayoutFactoryManager.LayoutFactory;
            this.myLayoutManager = lFactory.createLayoutManager(lFactory.getDiagramType(getDiagramType(diagramMetaclass)), myPropertyManager);
            this.myIdGenerator = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
            this.myLayoutManager.IdGenerator = (myIdGenerator);
            this.myPlaceLabelsInstruction = LayoutAccess.LayoutFactoryManager.EventFactory.createEdgeReshapeInstructions();
            this.myPlaceLabelsInstruction.setConstraint(EdgeReshapeInstructionConstants.TO_PLACE_LABELS, true);
        }
		

        /// <summary>
		/// Returns predicted position for the child shapes.
		/// </summary>
 
        public virtual System.Drawing.Point predictAffixedChild(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode node, System.Drawing.Point pt)
        {
            // Returns pt unchanged when the node's class is ignored or the node has no info.
            // Otherwise the info is refreshed from current geometry and moved to pt. The manager's
            // side-affixed prediction then adjusts the info in place, and its X and Y become the
            // result.
            if (myIgnoredElementsTo.Contains(node.getRegistrationClass()))
            {
                return pt;
            }
			
            VertexInfo actVertexInfo = getVertexInfoForNode(node, false);
            if (actVertexInfo == null)
            {
                return pt;
            }
			
            actVertexInfo.setPosition(pt);
            myLayoutManager.sideAffixedVertexPositionPredictionUtil(actVertexInfo);
            return new System.Drawing.Point(actVertexInfo.X, actVertexInfo.Y);
        }

        /// <summary>
		/// Returns the predicted bends of the link for the specified change of the bend or segment segNo
		/// (pt is at actPt).
		/// </summary>
        public virtual System.Drawing.Point[] calculateLink(IDiagramLink link, System.Drawing.Point actPt, int segNo, int changeType, bool applyDefaultBody)
        {
            // Null means no prediction: the link has no model entity, its class is ignored, or
            // (below) it has no info.
            if ((link.ElementEntity == null) || myIgnoredElementsTo.Contains(link.getRegistrationClass()))
                return null;

            if (link.LinkShape == null)
            {
                // A link with no shape yields a single empty point rather than null.
                return new System.Drawing.Point[] { System.Drawing.Point.Empty };
            }
			
            EdgeInfo actEdgeInfo = getEdgeInfoForLink(link, false);
            if (actEdgeInfo == null)
                return null;
			
            BodyPredictionRequest request = LayoutAccess.LayoutFactoryManager.EventFactory.createBodyPredictionRequest(actEdgeInfo.Id);
            // edgeCorrection counts the extra segments copyGeomData puts before the first line
            // segment of the edge body: one for a source box and one for a start decoration.
            // Example: with both present it is 2, so diagram bend 1 is body segment 3.
            int edgeCorrection = 0;
            Size sourceSize = link.SourceBoxSize;
            if (!sourceSize.IsEmpty)
            {
                ++edgeCorrection;
            }
            if (link.LinkShape.LinkStyle.AutomaticStartDecoration != null)
            {
                ++edgeCorrection;
            }
            // Case 0 moves a bend and needs a body index, so segNo is shifted by edgeCorrection.
            // Case 1 shifts a segment and passes segNo as is. Case 2 translates the whole link.
            // Any other value sends the request with no change set.
            switch (changeType)
            {
                case 0: 
                    request.setAcomicBendChange(actPt, segNo + edgeCorrection);
                    break;

                case 1: 
                    request.setAcomicShiftChange(actPt, segNo);
                    break;

                case 2: 
                    request.ParallelTranslationChange = actPt;
                    break;
            }
			
            // The manager returns a new edge info holding the predicted body, or null when it
            // cannot predict.
            actEdgeInfo = myLayoutManager.bodyPredictionUtil(request);
            if (actEdgeInfo == null)
            {
                return null;
            }
            // When the prediction is only the default body and the caller did not ask for it, the
            // link keeps its current points.
            if (actEdgeInfo.DefaultBody && !applyDefaultBody)
            {
                return link.LinkShape.getPointArray();
            }
			
            // default body
            int endSegmentNo = actEdgeInfo.Body.Count - 1;
            // endSegmentNo ends at the body index of the last line segment. It steps back over a
            // destination box and an end decoration, mirroring copyGeomData, which appends them at
            // the end.
            Size destinationSize = link.DestinationBoxSize;
            if (!destinationSize.IsEmpty)
            {
                --endSegmentNo;
            }
            if (link.LinkShape.LinkStyle.AutomaticEndDecoration != null)
            {
                --endSegmentNo;
            }
            // The predicted body is used for a translation or when it has at least two line
            // segments. Example: a body of 5 with only a source box gives edgeCorrection 1 and
            // endSegmentNo 4, so points holds 4 - 1 + 2 = 5 entries: the out point of segment 1,
            // then the in points of segments 1 to 4.
            if (changeType == 2 || endSegmentNo > edgeCorrection)
            {
                // the predictedBody is not default with respect to the original link body
                System.Drawing.Point[] points = new System.Drawing.Point[endSegmentNo - edgeCorrection + 2];
                points[0] = ((EdgeSegmentLine)(actEdgeInfo.Body[edgeCorrection])).OutPoint;
                for (int k = edgeCorrection; k <= endSegmentNo; ++k)
                {
                    points[k - edgeCorrection + 1] = ((EdgeSegmentLine)(actEdgeInfo.Body[k])).InPoint;
                }
                return points;
            }
            else
			
            {
                // With at most one predicted line segment, the current points are returned with
                // only the point at segNo replaced by actPt.
                System.Drawing.Point[] points = link.LinkShape.getPointArray();
                points[segNo] = actPt;
                return points;
            }
        }
 
        /// <summary>
        /// Builds new infos (createNew true) for the elements and for any unmapped parents, lets
        /// the manager place them, then writes the results back. labelsToUpdate records the label
        /// shapes of the created links, and write-back moves property labels only when they are
        /// recorded there.
        /// </summary>
        public virtual void selectedGroupCreated(System.Collections.ICollection createdElements, bool avoidNodeOverlapping, bool validCoordinates)
        {
            Hashtable labelsToUpdate = new Hashtable();
            InfoStore infos = createInfoStoreFromElements(createdElements, true, validCoordinates, false, labelsToUpdate);
            InfoStore layoutedInfos = this.myLayoutManager.selectedGroupCreated(infos, avoidNodeOverlapping);
            updateDiagramFromInfo(layoutedInfos, labelsToUpdate, false);
        }
 
        public virtual void selectedGroupInnerLayout(System.Collections.ICollection reshapedElements)
        {
            // Only the child containers of the given nodes go in. If none is mapped, the store is
            // empty and the manager is not called. Each element must be a node with a non-null
            // ElementContainer.
            InfoStore infos = createInfoStoreFromChildContainers(reshapedElements);
            if (infos.thereIsNoEdgeInfo() && infos.thereIsNoVertexInfo())
            {
                return;
            }
            InfoStore layoutedInfos = this.myLayoutManager.selectedGroupReshaped(infos, null);
            updateDiagramFromInfo(layoutedInfos, null, false);
        }

        public virtual void selectedGroupReshaped(System.Collections.ICollection reshapedElements, bool setDefaultPositionPrescription)
        {
            Hashtable labelsToUpdate = new Hashtable();
            // Existing infos are refreshed from current geometry (createNew false). The flag also
            // decides whether refreshed nodes get the default position prescription.
            InfoStore infos = createInfoStoreFromElements(reshapedElements, false, true, setDefaultPositionPrescription, labelsToUpdate);

            // Each edge in the store is paired with the shared label-placing instruction, keyed by
            // its id.
            Hashtable reshapeInstructions = new Hashtable();
            IEnumerator edgesToUpdate = infos.edgeInfos().GetEnumerator();
            while (edgesToUpdate.MoveNext())
            {
                EdgeInfo actEdgeInfo = (EdgeInfo) edgesToUpdate.Current;
                reshapeInstructions[actEdgeInfo.Id] = myPlaceLabelsInstruction;
            }
            InfoStore layoutedInfos = myLayoutManager.selectedGroupReshaped(infos, reshapeInstructions);
            updateDiagramFromInfo(layoutedInfos, labelsToUpdate, setDefaultPositionPrescription);
        }
 
        public virtual void selectedLinksUpdated(System.Collections.ICollection reshapedElements)
        {
            // A link update is handled as a reshape without the default position prescription.
            this.selectedGroupReshaped(reshapedElements, false);
        }
 
        public virtual void selectedGroupDeleted(System.Collections.ICollection deletedElements)
        {
            // Collects the layout ids to delete and drops both mapping directions for every mapped
            // element. A deleted node also takes its non-reference child containers with it.
            // Unmapped elements are skipped, and only ids reach the manager.
            System.Collections.ArrayList deleted = new System.Collections.ArrayList();
            System.Collections.IEnumerator it = deletedElements.GetEnumerator();
			
            while (it.MoveNext())
            {
                IDiagramElement element = (IDiagramElement) it.Current;
                if (myIgnoredElementsTo.Contains(element.getRegistrationClass()))
                {
                    continue;
                }
                else
                {
                    // Removing the link here keeps the inheritance mode toggle from reaching a
                    // deleted link.
                    if (myInheritanceLinks.Contains(element))
                    {
                        myInheritanceLinks.Remove(element);
                    }
                    GraphElementInfo actInfo = (GraphElementInfo) d2g[element];
                    if (actInfo != null)
                    {
                        d2g.Remove(element);
                        deleted.Add(actInfo.Id);
                        g2d.Remove(actInfo.Id);
                        if (element is IDiagramNode)
                        {
                            IDiagramNode node = (IDiagramNode) element;
                            if (node.ElementContainer != null)
                            {
                                System.Collections.IEnumerator it2 = node.ElementContainer.getDiagramElementContainers().GetEnumerator();
                                while(it2.MoveNext())
                                {
                                    ILayoutableDiagramElementContainer elementContainer = (ILayoutableDiagramElementContainer) it2.Current;
                                    // Reference-child containers are skipped here, as elsewhere,
                                    // because createVertexInfoFromNode gives a vertex only to
                                    // non-reference containers.
                                    if (!elementContainer.ShapeContainer[LCFlags.REFERENCE_CHILD] && d2g.ContainsKey(elementContainer.ShapeContainer))
                                    {
                                        GraphElementInfo actCInfo = (GraphElementInfo) d2g[elementContainer.ShapeContainer];
                                        d2g.Remove(elementContainer.ShapeContainer);
                                        deleted.Add(actCInfo.Id);
                                        g2d.Remove(actCInfo.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
			
            // The manager is called even when nothing was collected.
            myLayoutManager.selectedGroupDeleted(deleted);
        }
 
        public virtual void selectedGroupUpdated(System.Collections.ICollection updatedElements)
        {
            // Refreshes existing infos and reports them to the manager without any write-back. The
            // depth guard in updateDiagramFromInfo relies on this to end its recursion.
            InfoStore infos = createInfoStoreFromElements(updatedElements, false, true, false, null);
            myLayoutManager.selectedGroupUpdated(infos);
        }
 
        /// <summary>
        /// A null collection means all links: every link in the diagram has its labels reset and
        /// orderEdges gets null. Otherwise only mapped, non-ignored links are passed, by id. Labels
        /// are reset before ordering so the engine places them again.
        /// </summary>
        public virtual void routeLinks(System.Collections.ICollection diagramLinks)
        {
            InfoStore infos = null;
            if (diagramLinks != null)
            {
                System.Collections.IList indices = new System.Collections.ArrayList();
                System.Collections.IEnumerator it = diagramLinks.GetEnumerator();
                while (it.MoveNext())
                {
                    IDiagramLink link = (IDiagramLink) it.Current;
                    if (!myIgnoredElementsTo.Contains(link.getRegistrationClass()))
                    {
                        resetLinkLabels(link);
                        EdgeInfo actInfo = (EdgeInfo) d2g[link];
                        if (actInfo != null)
                        {
                            indices.Add(actInfo.Id);
                        }
                    }
                }
                infos = myLayoutManager.orderEdges(indices, false);
            }
            else
            {
                resetAllDiagramLinkLabels();
                infos = myLayoutManager.orderEdges(null, false);
            }
            updateDiagramFromInfo(infos, null, false);
        }

        /// <summary>
        /// Only nodes take part. Links, containers and unmapped nodes in the collection are
        /// skipped. actualInfos also collects the infos of property elements referenced by each
        /// node, so their position prescription is reset after layout together with the node's.
        /// </summary>
        public virtual void doPartialLayout(System.Collections.ICollection elements)
        {
            System.Collections.ArrayList actualInfos = new System.Collections.ArrayList();
            System.Collections.ArrayList indices = new System.Collections.ArrayList();
            IEnumerator it = elements.GetEnumerator();
            while (it.MoveNext())
            {
                IDiagramElement element = (IDiagramElement)it.Current;
                if (element is IDiagramNode)
                {
                    IDiagramNode node = (IDiagramNode)element;
                    if (!myIgnoredElementsTo.Contains(node.getRegistrationClass()))
                    {
                        VertexInfo actInfo = (VertexInfo)d2g[node];
                        if (actInfo == null)
                            continue;
                        indices.Add(actInfo.Id);
                        actualInfos.Add(actInfo);
                        System.Collections.IEnumerator propIt = DEUtil.GetReferencedPropertyElements(node).GetEnumerator();
                        while (propIt.MoveNext())
                        {
                            var d = d2g[propIt.Current];
                            if (d != null)
                            {
                                actualInfos.Add(d);
                            }
                        }
                        // Labels of every link attached to the node are reset, so the layout may
                        // move them along with the node.
                        ICollection affectedEdges = this.Diagram.getConnectedLinks(node);
                        IEnumerator edgeIterator = affectedEdges.GetEnumerator();
                        while (edgeIterator.MoveNext())
                        {
                            IDiagramLink actLink = (IDiagramLink)edgeIterator.Current;
                            resetLinkLabels(actLink);
                        }
                    }
                }
            }

            InfoStore layoutedInfos = this.myLayoutManager.doPartialLayout(indices);
            updateDiagramFromInfo(layoutedInfos, null, false);
            // Runs after write-back, so the restored prescription affects later requests, not this
            // layout.
            resetDefaultPositions(actualInfos.GetEnumerator());
        }
 
        public virtual void doLayout(Elrevia.Together.Diagram.Basics.Diagram.IPrintOptions po)
        {
            // Full layout. Labels of all links are reset first so none keeps a fixed position.
            resetAllDiagramLinkLabels();
            var layoutRequest = LayoutAccess.LayoutFactoryManager.EventFactory.createLayoutRequest();
            if (po != null)
            {
                var pageSize = new System.Drawing.Size(po.getPageWidth(), po.getPageHeight());
                var fieldSize = new System.Drawing.Size(po.getFieldWidth(), po.getFieldHeight());
                var printOptions = LayoutAccess.LayoutFactoryManager.EventFactory.createPrintOptions(pageSize, fieldSize);
                layoutRequest.PrintOptions = (printOptions);
            }
            // With print options the request carries the page and field sizes and uses the default
            // algorithm; without them it uses the current one.
            layoutRequest.AlgorithmHandler = po != null ? myPropertyManager.getDefaultAlgorithm() : myPropertyManager.getCurrentAlgorithm();
            InfoStore infos = myLayoutManager.doLayout(layoutRequest);
            updateDiagramFromInfo(infos, null, false);
            // After a full layout, every mapped info goes through resetDefaultPositions.
            resetDefaultPositions(d2g.Values.GetEnumerator());
        }

        /// <summary>
        /// Reset default position flag for actual position prediction
        /// </summary>
        private void resetDefaultPositions(IEnumerator infos)
        {
            // Edge infos in the enumeration are passed over; only vertices are checked.
            while (infos.MoveNext())
            {
                GraphElementInfo actInfo = (GraphElementInfo) infos.Current;
                if (actInfo is VertexInfo)
                {
                    VertexInfo actVertexInfo = (VertexInfo) actInfo;
                    // Only vertices with EXTERNAL_CHILD set get POSITION_PRESCRIPTION reset.
                    if (actVertexInfo.Constraints.getBoolConstraint(VertexConstraints.EXTERNAL_CHILD))
                    {
                        actVertexInfo.Constraints.setConstraint(VertexConstraints.POSITION_PRESCRIPTION, VertexConstraints.PARENT_RELATIVE_POSITION_PRESCRIPTION);
                    }
                }
            }
        }
 
        public virtual void layoutInnerSubstructure(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode diagnode)
        {
            // Lays out only the subtree under the node's vertex, using its id as the root. A node
            // with no info is left alone.
            VertexInfo actInfo = (VertexInfo) d2g[diagnode];
            if (actInfo == null)
            {
                return ;
            }
            LayoutRequest layoutRequest = LayoutAccess.LayoutFactoryManager.EventFactory.createLayoutRequest();
            layoutRequest.RootId = actInfo.Id;
            layoutRequest.AlgorithmHandler = this.myPropertyManager.getCurrentAlgorithm();
            InfoStore infos = this.myLayoutManager.doInnerLayout(layoutRequest);
            updateDiagramFromInfo(infos, null, false);
        }
 
        /// <summary>
        /// Writes the results back in three passes. First the vertices, in the order
        /// VerticesInfosAccordingToHierarchy yields them; order matters because a child's diagram
        /// position is computed from its parent's diagram bounds at that moment. Then the edges.
        /// Finally any vertex whose diagram bounds still differ from its info is sent back for
        /// another round. A null store does nothing.
        /// </summary>
        private void updateDiagramFromInfo(InfoStore infos, Hashtable labelsToUpdate, bool setDefaultPositionPrescription)
        {
            if (infos == null)
            {
                return ;
            }
			
            System.Collections.IEnumerator vIter = infos.VerticesInfosAccordingToHierarchy;
            if (vIter != null)
            {
                while (vIter.MoveNext())
                {
                    VertexInfo actInfo = (VertexInfo)vIter.Current;
                    object actObj = g2d[actInfo.Id];
                    // Nodes and containers take different write-back paths; ids whose element is
                    // neither are skipped.
                    if (actObj != null && actObj is IDiagramNode)
                    {
                        updateNodeFromInfo(actInfo, (IDiagramNode)actObj);
                    }
                    else if (actObj != null && actObj is ILayoutableShapeContainer)
                    {
                       updateContainerFromInfo(actInfo, (ILayoutableShapeContainer)actObj);
                    }
                }
            }
            // Links listed in mySoonLayouted keep their current geometry.
            if (infos.edgeInfos() != null)
            {
                foreach (EdgeInfo actInfo in infos.edgeInfos())
                {
                    IDiagramLink actLink = (IDiagramLink) g2d[actInfo.Id];
                    if (actLink != null && !mySoonLayouted.ContainsKey(actLink))
                    {
                        updateLinkFromInfo(actInfo, actLink, labelsToUpdate);
                    }
                }
            }
            {
                // Third pass: compares each vertex's info rectangle with the element's current
                // diagram bounds. Example: a node whose class is in myIgnoredElementsFrom keeps
                // its old bounds, so if the layout moved its info, the node is collected here.
                System.Collections.ArrayList towardsLayout = new System.Collections.ArrayList();
                vIter = infos.VerticesInfosAccordingToHierarchy;
                {
                    if (vIter != null)
                    {
                        while (vIter.MoveNext())
                        {
                            VertexInfo actInfo = (VertexInfo)vIter.Current;
                            Object actObj = g2d[actInfo.Id];
                            System.Drawing.Rectangle r1 = new System.Drawing.Rectangle(actInfo.X, actInfo.Y, actInfo.Width, actInfo.Height);
                            System.Drawing.Rectangle r2 = r1;
                            if (actObj != null && actObj is IDiagramNode)
                            {
                                System.Drawing.Rectangle bounds = ((IDiagramNode)actObj).LayoutItem.getBounds();
                                if (!bounds.Equals(r2))
                                {
                                    towardsLayout.Add(actObj);
                                }
                            }
                            else if (actObj != null && actObj is ILayoutableShapeContainer)
                            {
                                if (!((ILayoutableShapeContainer)actObj).getBounds().Equals(r2))
                                {
                                    towardsLayout.Add(actObj);
                                }
                            }
                        }
                    }
                    // Each nested call raises myRecursionCount. At depths 1 to 3, any mismatch
                    // triggers selectedGroupReshaped, which comes back here. At depth 4
                    // selectedGroupUpdated runs instead, even with an empty list, and since it
                    // does not write back, the chain ends. The finally keeps the count balanced
                    // when a call throws.
                    this.myRecursionCount++;
                    try
                    {
                        if (this.myRecursionCount > 3)
                        {
                            this.selectedGroupUpdated(towardsLayout);
                        }
                        else if (towardsLayout.Count > 0)
                        {
                            this.selectedGroupReshaped(towardsLayout, setDefaultPositionPrescription);
                        }
                    }
                    finally
                    {
                        this.myRecursionCount--;
                    }
                }
            }
        }

        /// <summary>
		/// Creates a new Store of informations from the child containers of the specified nodes.
		/// </summary>
 
        private InfoStore createInfoStoreFromChildContainers(System.Collections.ICollection elements)
        {
            InfoStore infos = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createInfoStore();
				
            System.Collections.IEnumerator it = elements.GetEnumerator();
            while (it.MoveNext())
            {
                IDiagramNode node = (IDiagramNode)it.Current;
                System.Collections.IEnumerator it2 = node.ElementContainer.getDiagramElementContainers().GetEnumerator();
                while (it2.MoveNext())
                {
                    ILayoutableDiagramElementContainer container = (ILayoutableDiagramElementContainer)it2.Current;
                    // Unmapped containers are skipped, and mapped ones are refreshed from their
                    // current bounds before being added.
                    if (!container.ShapeContainer[LCFlags.REFERENCE_CHILD] && d2g.ContainsKey(container.ShapeContainer))
                    {
                        VertexInfo vertexInfo = getVertexInfoForContainer(container.ShapeContainer);
                        infos.addVertexInfo(vertexInfo);
                    }
                }
            }
            return infos;
        }

 
        /// <summary>
        /// Sorts each element into the store. A node that is a label of a link contributes that
        /// link's refreshed edge. Other nodes get new infos when createNew is set, or else their
        /// existing info plus their mapped child container infos. Loose containers are added only
        /// when not creating. Links get new or refreshed edge infos. When labelsToUpdate is given,
        /// it records per link the label shapes involved, keyed and valued by the shape itself.
        /// </summary>
        private InfoStore createInfoStoreFromElements(System.Collections.ICollection elements, bool createNew, bool validCoordinates, bool setDefaultPositionPresription, Hashtable labelsToUpdate)
        {
            InfoStore infos = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createInfoStore();
				
            System.Collections.IEnumerator it = elements.GetEnumerator();
            while (it.MoveNext())
            {
                object actObj = it.Current;
                if (actObj is IDiagramNode) {
                    IDiagramNode node = (IDiagramNode) actObj;
                    // A node whose referenced property belongs to a link is treated as that link's
                    // label, so the link's edge is sent in its place. Labels of unmapped links are
                    // dropped.
                    if (node.ElementReference.hasProperty("referenced_property") && DEUtil.GetParentOfReferencedPropertyElement(node) is IDiagramLink)
                    {
                        IDiagramLink actLink = (IDiagramLink)DEUtil.GetParentOfReferencedPropertyElement(node);
                        if (d2g.ContainsKey(actLink))
                        {
                            EdgeInfo actEdgeInfo = (EdgeInfo)d2g[actLink];
                            if (labelsToUpdate != null)
                            {
                                Hashtable labels = null;
                                if (labelsToUpdate.ContainsKey(actLink))
                                {
                                    labels = (Hashtable)labelsToUpdate[actLink];
                                }
                                else
                                {
                                    labels = new Hashtable();
                                    labelsToUpdate[actLink] = labels;
                                }
                                labels[node.NodeShape] = node.NodeShape;
                            }
                            // The edge is refreshed with USER_EDITED set to true.
                            copyGeomData(actLink, actEdgeInfo, true);
                            infos.addEdgeInfo(actEdgeInfo);
                        }
                    }
                    else if (createNew)
                    {
                        // validCoordinates serves as both the validity flag and the
                        // default-prescription flag. The list may also hold infos for parents,
                        // containers or links created along the way. Null means the node was
                        // already mapped and nothing is added.
                        System.Collections.IList actList = createVertexInfoFromNode(node, validCoordinates, validCoordinates);
                        if (actList != null)
                        {
                            System.Collections.IEnumerator actIt = actList.GetEnumerator();
                            while (actIt.MoveNext())
                            {
                                GraphElementInfo actInfo = (GraphElementInfo)actIt.Current;
                                // createEdgeInfoFromLink can add a null entry when a parent link
                                // has an unmapped end, so nulls are skipped.
                                if (actInfo != null)
                                {
                                    if (actInfo is VertexInfo)
                                    {
                                        infos.addVertexInfo((VertexInfo)actInfo);
                                    }
                                    else
                                    {
                                        infos.addEdgeInfo((EdgeInfo)actInfo);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        VertexInfo actInfo = getVertexInfoForNode(node, setDefaultPositionPresription);
                        if (actInfo != null)
                        {
                            infos.addVertexInfo(actInfo);
                            System.Collections.IEnumerator it2 = node.ElementContainer.getDiagramElementContainers().GetEnumerator();
                            while (it2.MoveNext())
                            {
                                ILayoutableDiagramElementContainer container = (ILayoutableDiagramElementContainer)it2.Current;
                                if (!container.ShapeContainer[LCFlags.REFERENCE_CHILD] && d2g.ContainsKey(container.ShapeContainer))
                                {
                                    VertexInfo containerInfo = getVertexInfoForContainer(container.ShapeContainer);
                                    infos.addVertexInfo(containerInfo);
                                }
                            }
                        }
                    }
                }
                else if (!createNew && actObj is ILayoutableShapeContainer && !(actObj is IDiagramLink))
                {
                    ILayoutableShapeContainer container = (ILayoutableShapeContainer) actObj;
                    infos.addVertexInfo(getVertexInfoForContainer(container));
                } else if (actObj is IDiagramLink)
                {
                    IDiagramLink actLink = (IDiagramLink) actObj;
                    if (labelsToUpdate != null)
                    {
                        Hashtable labels = null;
                        if (labelsToUpdate.ContainsKey(actLink))
                        {
                            labels = (Hashtable)labelsToUpdate[actLink];
                        }
                        else
                        {
                            labels = new Hashtable();
                            labelsToUpdate[actLink] = labels;
                        }
                        // Every label of the link is marked for update.
                        System.Collections.IEnumerator it2 = actLink.LinkShape.GetLabelsInfos().GetEnumerator();
                        while (it2.MoveNext())
                        {
                            ILinkLabelInfo labelInfo = (ILinkLabelInfo) it2.Current;
                            INodeShape label  = labelInfo.getLabel();
                            labels[label] = label;
                        }
                    }
 
                    EdgeInfo actEdgeInfo = null;
                    // createNew builds the edge from scratch. Otherwise the mapped edge is
                    // refreshed with USER_EDITED true, and unmapped links are skipped.
                    if (createNew)
                    {
                        actEdgeInfo = createEdgeInfoFromLink(actLink);
                        infos.addEdgeInfo(actEdgeInfo);
                    }
                    else
                    {
                        actEdgeInfo = (EdgeInfo)d2g[actLink];
                        if (actEdgeInfo != null)
                        {
                            copyGeomData(actLink, actEdgeInfo, true);
                            infos.addEdgeInfo(actEdgeInfo);
                        }
                    }
                }
            }
            return infos;
        }
 
        private string getDiagramType(string metaclass)
        {
            // Maps metaclass names to the engine's diagram type keys. Null, Package Diagram, Class
            // Diagram and any unlisted name all give CLASS. Interaction Diagram gives
            // COLLABORATION.
            if (metaclass == null || metaclass.Equals("Package Diagram") || metaclass.Equals("Class Diagram"))
            {
                return "CLASS";
            }
            else if (metaclass.Equals("Activity Diagram"))
            {
                return "ACTIVITY";
            }
            else if (metaclass.Equals("Component Diagram"))
            {
                return "COMPONENT";
            }
            else if (metaclass.Equals("State Diagram"))
            {
                return "STATE";
            }
            else if (metaclass.Equals("Use Case Diagram"))
            {
                return "USECASE";
            }
            else if (metaclass.Equals("Interaction Diagram"))
            {
                return "COLLABORATION";
            }
            else
            {
                return "CLASS";
            }
        }
 
        static LayoutConverter()
        {
        }

        /// <summary>
		/// Copies all geometry data from VertexInfo for specified node
		/// </summary>
		
        private bool updateNodeFromInfo(VertexInfo vi, IDiagramNode node)
        {
            // The manager's info replaces the mapped one in d2g but takes over the old constraint
            // set, so constraints fixed at creation survive every layout round: side affixment,
            // circularity, external child. The node must already be mapped.
            ConstraintSet cs = ((VertexInfo) d2g[node]).Constraints;
            d2g[node] = vi;
            vi.Constraints = cs;
            bool result = copyGeomData(vi, node);
            if (node.ElementContainer != null)
            {
                // After the node moves, the infos of its mapped non-reference child containers are
                // refreshed from the containers' current bounds.
                System.Collections.IEnumerator it = node.ElementContainer.getDiagramElementContainers().GetEnumerator();
                
                while(it.MoveNext())
                {
                    ILayoutableDiagramElementContainer container = (ILayoutableDiagramElementContainer) it.Current;
                    ILayoutableShapeContainer shapeContainer = container.ShapeContainer;
                    if (!shapeContainer[LCFlags.REFERENCE_CHILD] && d2g.ContainsKey(shapeContainer))
                    {
                        // This overload reads the container's bounds into its info, not the other
                        // way round.
                        copyGeomData(container.ShapeContainer, (VertexInfo) d2g[shapeContainer]);
                    }
                }
            }
            return result;
        }

        /// <summary>
		/// Copies all geometry data from EdgeInfo for the specified link
		/// </summary>
 
        private bool updateLinkFromInfo(EdgeInfo ei, IDiagramLink link, Hashtable labelsToUpdate)
        {
            return copyGeomData(ei, link, labelsToUpdate);
        }
		
        private bool updateContainerFromInfo(VertexInfo vi, ILayoutableShapeContainer c)
        {
            // Remaps the container to the info the manager returned, so later lookups see the
            // laid-out values.
            d2g[c] = vi;
            return copyGeomData(vi, c);
        }

        /// <summary>
		/// Creates INITIALIZE VertexInfo for the specified child container of the parent node (from CURRENT data).
		/// If VertexInfo for the container has been already created, returns null.
		/// </summary>
 
        private System.Collections.IList createVertexInfoFromContainer(ILayoutableShapeContainer container, Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode parentNode, bool avoidOverlapping)
        {
            System.Collections.IList result = new System.Collections.ArrayList();
            // A container that is already mapped yields null and nothing new. The parent node must
            // already be mapped, because its vertex id becomes the parent id;
            // createVertexInfoFromNode makes sure of this.
            if (d2g.ContainsKey(container))
            {
                return null;
            }
            GraphElementId layoutId = null;
            layoutId = myIdGenerator.WhiteId;
            VertexInfo newInfo = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createVertexInfo(layoutId);
            newInfo.ParentId = ((VertexInfo) d2g[parentNode]).Id;
            copyGeomData(container, newInfo);
            d2g[container] = newInfo;
            g2d[newInfo.Id] = container;
            ConstraintSet cs = newInfo.Constraints;
            // Children of the container may move freely inside it, and it may be overlapped.
            cs.setConstraint(VertexConstraints.CHILDREN_ARE_FREE, true);
            cs.setConstraint(VertexConstraints.CAN_BE_OVERLAPPED, true);
            result.Add(newInfo);
            return result;
        }

        /// <summary>
        /// For qualified association end it returns either the association (this end belongs to association's ElementReference) or the parent element
        /// </summary>
        private DiagramElementParent getElementParent(IDiagramElement element)
        {
            // The element must have a parent. When that parent is the topmost element, only an
            // element owning the node's referenced property counts as parent, flagged as
            // referenced. Without one, the node gets no parent and becomes a root vertex.
            // Otherwise the direct parent is returned, not flagged.
            IDiagramElement parent = element.Parent;
            if (parent.Parent == null)
            {
                // Parent element could be association, but it cannot be the topmost element
                IDiagramElement assocElement = DEUtil.GetParentOfReferencedPropertyElement(element);
                if (assocElement != null)
                {
                    return new DiagramElementParent(assocElement, true);
                }
                else
                {
                    return null;
                }
            }
            return new DiagramElementParent(parent, false);
        }

        /// <summary>
        /// Creates INITIALIZE VertexInfo for the specified diagram node (from CURRENT data).
		/// If the parent node, link or child container has no info yet, creates it first
		/// (recursively for parent nodes) and returns it together with the node's VertexInfo.
		/// Returns null when VertexInfo for the node already exists.
		/// </summary>
        private System.Collections.IList createVertexInfoFromNode(IDiagramNode node, bool validCoordinates, bool setDefaultPositionPrescription)
        {
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();
            // An already mapped node returns null, which also ends the recursion through parents.
            if (d2g.ContainsKey(node))
            {
                return null;
            }
            GraphElementId layoutId = null;
            layoutId = myIdGenerator.WhiteId;
            VertexInfo newInfo = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createVertexInfo(layoutId);
            DiagramElementParent parent = getElementParent(node);
            if (parent != null)
            {
                IDiagramElement parentElement = parent.myParent;
                // An unmapped parent gets its info first: recursively for a node, or as a new edge
                // for a link. Those infos are returned together with this node's, so the caller
                // adds them too.
                if (d2g[parentElement] == null)
                {
                    if (parentElement is IDiagramNode)  // Node -> Association has type different to IDiagramNode (and NodeShape too)
                    {
                        System.Collections.IList nodeInfos = createVertexInfoFromNode((IDiagramNode)parentElement, validCoordinates, setDefaultPositionPrescription);
                        if (nodeInfos != null)
                        {
                            retVal.AddRange(nodeInfos);
                        }
                    }
                	else
                    {
                        retVal.Add(createEdgeInfoFromLink((IDiagramLink)parentElement));
                    }
                }
                // An ordinary child hangs directly under the parent vertex when its container is a
                // reference child. Otherwise it hangs under a vertex created for that container. A
                // referenced child takes the parent element's info id directly.
                if (!parent.isReferencedChild)
                {
                    IDiagramNode parentNode = (IDiagramNode)parentElement;
                    ILayoutableShapeContainer container = parentNode.ElementContainer.getDiagramElementContainer(node).ShapeContainer;
                    if (container[LCFlags.REFERENCE_CHILD])
                    {
                        newInfo.ParentId = ((VertexInfo)d2g[parentNode]).Id;
                    }
                    else
                    {
                        if (d2g[container] == null)
                        {
                            System.Collections.IList containerInfos = createVertexInfoFromContainer(container, parentNode, validCoordinates);
                            if (containerInfos != null)
                            {
                                retVal.AddRange(containerInfos);
                            }
                        }
                        newInfo.ParentId = ((VertexInfo)d2g[container]).Id;
                    }
                }
                else
                {
                    newInfo.ParentId = ((VertexInfo)d2g[parentElement]).Id;
                }
            }
            // Geometry is copied before the constraints below, so a referenced child's
            // POSITION_PRESCRIPTION can still be overwritten.
            copyGeomData(node, newInfo, setDefaultPositionPrescription);
            // Any ordinary child of a parent counts as validly placed; a referenced child or a
            // root node does only when the caller says so. Example: a caller passing false for a
            // node inside a package still gets PositionisValid true, since the parent exists and
            // is not referenced.
            validCoordinates = validCoordinates || (parent != null && !parent.isReferencedChild);
            newInfo.PositionisValid = validCoordinates;
            d2g[node] = newInfo;
            g2d[newInfo.Id] = node;
            ConstraintSet cs = newInfo.Constraints;
            cs.setConstraint(VertexConstraints.CHILDREN_ARE_FREE, false);
            // $circleView is compared with "true" ignoring case. Any other value, or a missing
            // one, leaves IS_CIRCULAR unset.
            string isCircle = node.ElementReference.getPropertyValue("$circleView");
            if (isCircle != null && Boolean.TrueString.ToLower().Equals(isCircle.ToLower()))
            {
                cs.setConstraint(VertexConstraints.IS_CIRCULAR, true);
            }
            // Referenced children with coordinates that are not valid get the same POSITION_PRESCRIPTION
            // value that resetDefaultPositions restores.
            if (parent != null && parent.isReferencedChild)
            {
                // EXTERNAL_CHILD marks this vertex for resetDefaultPositions.
                cs.setConstraint(VertexConstraints.EXTERNAL_CHILD, true);
                if (!validCoordinates)
                {
                	cs.setConstraint(VertexConstraints.POSITION_PRESCRIPTION, VertexConstraints.PARENT_RELATIVE_POSITION_PRESCRIPTION);
                }
            }
            else
            {
                // For other nodes, side affixment depends on the metaclass. Activity parameter
                // nodes, ports and entry or exit pseudostates or connection points are aligned at
                // 0.5; input, output and value pins at 1. Any other metaclass stays unaffixed.
                string actMetaClass = node.getMetaclass();
                if (actMetaClass.Equals("ActivityParameterNode20"))
                {
                    cs.setConstraint(VertexConstraints.SIDE_AFFIXED_CHILD, true);
                	cs.setConstraint(VertexConstraints.SIDE_RELATIVE_ALIGN, 0.5);
                }
                else
                {
                	if (actMetaClass.Equals("InputPin20") ||
                        actMetaClass.Equals("OutputPin20") ||
                        actMetaClass.Equals("ValuePin20"))
                	{
                        cs.setConstraint(VertexConstraints.SIDE_AFFIXED_CHILD, true);
                		cs.setConstraint(VertexConstraints.SIDE_RELATIVE_ALIGN, 1d);
                	}
                	else
                	{
                        if ( actMetaClass.Equals("Port20"))
                        {
                            // Ports shouldn't be override by predecessors.
                            cs.setConstraint(VertexConstraints.SIDE_AFFIXED_CHILD, true);
                            cs.setConstraint(VertexConstraints.SIDE_RELATIVE_ALIGN, 0.5);
                        }
                        else if (actMetaClass.Equals("PseudoState20"))
                        {
                            // The kind is read from the model entity's properties, so
                            // ElementEntity must be a PropertyMap here.
                            String kind = ((PropertyMap) ((IDiagramElement) node).ElementEntity).getPropertyValue("@$kind");
                            if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind))
                            {
                                cs.setConstraint(VertexConstraints.SIDE_AFFIXED_CHILD, true);
                                cs.setConstraint(VertexConstraints.SIDE_RELATIVE_ALIGN, 0.5);
                            }
                        }
                        else if (actMetaClass.Equals("ConnectionPointReference"))
                        {
                            String kind = ((PropertyMap) ((IDiagramElement) node).ElementEntity).getPropertyValue("@referenced_pseudostate_kind");
                            if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind))
                            {
                                cs.setConstraint(VertexConstraints.SIDE_AFFIXED_CHILD, true);
                                cs.setConstraint(VertexConstraints.SIDE_RELATIVE_ALIGN, 0.5);
                            }
                        }
                	}
                }
            }
            // CHILDREN_ARE_FREE always ends up equal to SIDE_AFFIXED_CHILD. The earlier false only
            // matters for nodes that never set SIDE_AFFIXED_CHILD.
            cs.setConstraint(VertexConstraints.CHILDREN_ARE_FREE, cs.getBoolConstraint(VertexConstraints.SIDE_AFFIXED_CHILD));
            retVal.Add(newInfo);
            return retVal;
        }

        /// <summary>
		/// Returns the VertexInfo of specified node or null when not found.
		/// </summary>
 
        private VertexInfo getVertexInfoForNode(IDiagramNode node, bool setDefaultPositionPrescription)
        {
            // A mapped info is refreshed from current node geometry before it is returned, so
            // callers always send current positions. Unmapped nodes give null.
            VertexInfo info = (VertexInfo) d2g[node];
            if (info != null)
            {
                copyGeomData(node, info, setDefaultPositionPrescription);
            }
            return info;
        }
		
        private VertexInfo getVertexInfoForContainer(ILayoutableShapeContainer container)
        {
            // Same as the node lookup, but containers are refreshed as plain rectangles.
            VertexInfo info = (VertexInfo) d2g[container];
            if (info != null)
            {
                copyGeomData(container, info);
            }
            return info;
        }

        /// <summary>
		/// Creates INITIALIZE EdgeInfo for the specified diagram link(from CURRENT data).
		/// Returns null if the infos of both ends are not created yet.
		/// </summary>
 
        private EdgeInfo createEdgeInfoFromLink(IDiagramLink link)
        {
            // An already mapped link gives null.
            if (d2g.ContainsKey(link))
            {
                return null;
            }
            GraphElementId layoutId = null;
            layoutId = myIdGenerator.WhiteId;
            EdgeInfo newInfo = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeInfo(layoutId);
            IDiagramElement start = link.Source;
            IDiagramElement end = link.Destination;
            GraphElementInfo startInfo = (GraphElementInfo)d2g[start];
            GraphElementInfo endInfo = (GraphElementInfo)d2g[end];
            // Both ends must already be mapped. Otherwise the result is null and nothing is
            // recorded in either table.
            if (startInfo == null || endInfo == null)
            {
                return null;
            }
            newInfo.StartElementId = startInfo.Id;
            newInfo.EndElementId = endInfo.Id;
            // New edges start with USER_EDITED true.
            copyGeomData(link, newInfo, true);

            // Highest dominance of inheritance links representation
            if (myInheritanceRegistrationClasses.Contains(link.getRegistrationClass()))
            {
                myInheritanceLinks.Add(link);
                if (myInheritanceRectilinear)
                {
                    ConstraintSet cs = newInfo.Constraints;
                    cs.setConstraint(EdgeConstraints.HIERARCHICAL, true);
                    cs.setConstraint(EdgeConstraints.LINEAR_REPRESENTATION, false);
                }
            }

            d2g[link] = newInfo;
            g2d[newInfo.Id] = link;
            return newInfo;
        }

 
        private EdgeInfo getEdgeInfoForLink(IDiagramLink link, bool setUserEdited)
        {
            // On refresh, setUserEdited becomes the edge's USER_EDITED constraint.
            EdgeInfo info = (EdgeInfo)d2g[link];
            if (info != null)
            {
                copyGeomData(link, info, setUserEdited);
            }
            return info;
        }

        /// <summary>
		/// Copies all geometry data from Node to VertexInfo
		/// </summary>
 
        private void copyGeomData(IDiagramNode srcNode, VertexInfo dstInfo, bool setDefaultPositionPrescription)
        {
            // A non-rectangular item sends a cloned outline as Area; a rectangular one clears Area
            // and relies on position and size alone.
            ILayoutItem layoutItem = srcNode.LayoutItem;
            dstInfo.Area = layoutItem.isRectangular()? null: new ShapeImpl(layoutItem.clone() );
            System.Drawing.Rectangle bounds = layoutItem.getBounds();
            dstInfo.setPosition(bounds.Location);
            dstInfo.Width = bounds.Width;
            dstInfo.Height = bounds.Height;
            ConstraintSet newConstraints = dstInfo.Constraints;
            // The flag can only set the default prescription; false leaves the existing value
            // unchanged.
            if (setDefaultPositionPrescription)
            {
                newConstraints.setConstraint(VertexConstraints.POSITION_PRESCRIPTION, VertexConstraints.DEFAULT_POSITION_PRESCRIPTION);
            }
        }

        /// <summary>
		/// Copies all geometry data from container to VertexInfo
		/// </summary>
 
        private void copyGeomData(ILayoutableShapeContainer srcContainer, VertexInfo dstInfo)
        {
            // Containers are always treated as rectangles, so any earlier Area is cleared.
            dstInfo.Area = null;
            System.Drawing.Rectangle bounds = srcContainer.getBounds();
            dstInfo.setPosition(bounds.Location);
            dstInfo.setSize(bounds.Size);
        }
 
        private bool copyGeomData(VertexInfo srcInfo, ILayoutableShapeContainer dstContainer)
        {
            return true;
        }

        /// <summary>
		/// Copies all geometry data from VertexInfo to node for specified node
		/// </summary>
 
        private bool copyGeomData(VertexInfo srcInfo, IDiagramNode dstNode)
        {
            // Ignored classes return false and are left untouched.
            if (myIgnoredElementsFrom.Contains(dstNode.getRegistrationClass()))
            {
                return false;
            }
            System.Drawing.Rectangle newBounds = System.Drawing.Rectangle.Empty;
            // A compound vertex takes its bounds from Area; any other vertex from X, Y, Width and
            // Height.
            if (srcInfo.Compound)
            {
                newBounds = srcInfo.Area.getBounds();
            }
            else
            {
                newBounds = new System.Drawing.Rectangle(srcInfo.X, srcInfo.Y, srcInfo.Width, srcInfo.Height);
            }
            // When the parent is mapped, the location is rebased: the child's offset from the
            // parent's info origin is added to the parent's current diagram origin. Example:
            // parent info at (100,100), parent drawn at (110,90), child info at (130,120) puts the
            // child at (140,110).
            if (srcInfo.ParentId != null && g2d.ContainsKey(srcInfo.ParentId))
            {
                System.Drawing.Rectangle parentBounds = System.Drawing.Rectangle.Empty;
                Object parentObj = g2d[srcInfo.ParentId];
                if (parentObj is IDiagramNode)
                {
                    parentBounds = ((IDiagramNode)parentObj).LayoutItem.getBounds();
                }
                else
                {
                    parentBounds = ((ILayoutableShapeContainer)parentObj).getBounds();
                }
                // The parent object must be mapped in d2g as well.
                VertexInfo parentInfo = (VertexInfo)d2g[parentObj];
                System.Drawing.Rectangle parentI = new System.Drawing.Rectangle(parentInfo.X, parentInfo.Y, parentInfo.Width, parentInfo.Height);
                newBounds.Location = new System.Drawing.Point(
                                         parentBounds.X + srcInfo.X - parentI.X, 
                                         parentBounds.Y + srcInfo.Y - parentI.Y);
            }
            dstNode.LayoutItem.setBounds(newBounds);
            ((VertexInfo)d2g[dstNode]).readFrom(srcInfo);
            return !dstNode.LayoutItem.getBounds().Equals(newBounds);
        }

        /// <summary>
		/// Copies all geometry data from Link to EdgeInfo
		/// </summary>
 
        private void copyGeomData(IDiagramLink srcLink, EdgeInfo dstInfo, bool setUserEdited)
        {
            // Builds the body the engine expects, in this order: an optional source stable box, an
            // optional start rotated box, one line segment per pair of consecutive link points, an
            // optional end rotated box and an optional destination stable box.
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            ILinkShape dstLinkShape = srcLink.LinkShape;
            if (dstLinkShape == null)
            {
                return ;
            }
            // N points give N - 1 line segments; a shape with fewer than 2 points gives none.
            for (int i = 1; i < dstLinkShape.PointCount; ++i)
            {
                System.Drawing.Point start = dstLinkShape.getPointAt(i - 1);
                System.Drawing.Point end = dstLinkShape.getPointAt(i);
                EdgeSegmentLine segment = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeSegmentLine(start, end);
                points.Add(segment);
            }

            ConstraintSet cs = dstInfo.Constraints;
            cs.setConstraint(EdgeConstraints.USER_EDITED, setUserEdited);

            // The two inserts at index 0 run rotated box first, then stable box, so the stable box
            // ends up first. Example: 3 points with a start decoration and a source box give
            // [stable, rotated, line, line].
            if (dstLinkShape.LinkStyle.AutomaticStartDecoration != null)
            {
                EdgeSegmentRotatedBox sourceBox = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeSegmentRotatedBox();
                sourceBox.setSize(dstLinkShape.LinkStyle.AutomaticStartDecoration.getOriginalSize().ToSize());
                sourceBox.Affixment = EdgeSegmentRotatedBoxConstants.START_AFFIXMENT;
                points.Insert(0, sourceBox);
            }
            System.Drawing.Size sourceSize = srcLink.SourceBoxSize;
            if (!sourceSize.IsEmpty)
            {
                EdgeSegmentStableBox sourceBox = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeSegmentStableBox();
                sourceBox.setSize(srcLink.SourceBoxSize);
                points.Insert(0, sourceBox);
            }
            if (dstLinkShape.LinkStyle.AutomaticEndDecoration != null)
            {
                EdgeSegmentRotatedBox sourceBox = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeSegmentRotatedBox();
                sourceBox.setSize(dstLinkShape.LinkStyle.AutomaticEndDecoration.getOriginalSize().ToSize());
                sourceBox.Affixment = EdgeSegmentRotatedBoxConstants.END_AFFIXMENT;
                points.Add(sourceBox);
            }
            if (!srcLink.DestinationBoxSize.IsEmpty)
            {
                EdgeSegmentStableBox destBox = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createEdgeSegmentStableBox();
                destBox.setSize(srcLink.DestinationBoxSize);
                points.Add(destBox);
            }
            dstInfo.Body = points;
			
            // Label descriptors are reused across calls, looked up by the label shape's hash code,
            // so the engine gets the same descriptor object for a label each time.
            System.Collections.IList labels = new System.Collections.ArrayList();
            System.Collections.IEnumerator it = srcLink.LinkShape.GetLabelsInfos().GetEnumerator();
			
            while (it.MoveNext())
            {
                ILinkLabelInfo labelInfo = (ILinkLabelInfo)it.Current;
                LabelDescriptor labelDesc;
                if (labelsToDescriptors.ContainsKey(labelInfo.getLabel().GetHashCode()))
                {
                    labelDesc = (LabelDescriptor)labelsToDescriptors[labelInfo.getLabel().GetHashCode()];
                }
                else
                {
                    labelDesc = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createLabelInfo();
                    labelsToDescriptors[labelInfo.getLabel().GetHashCode()] = labelDesc;
                }
                labelDesc.setPosition(labelInfo.getLabel().DisplayBox.Location);
                labelDesc.setSize(labelInfo.getLabel().DisplayBox.Size);
                ConstraintSet labelCs = labelDesc.Constraints;
                // A label the user placed gets a different POSITION_PRESCRIPTION than one placed
                // automatically.
                if (labelInfo.getLabel().UserLocation)
                {
                    labelCs.setConstraint(LabelConstraints.POSITION_PRESCRIPTION, LabelConstraints.SIMPLE_FIXATION_POSITION_PRESCRIPTION);
                }
                else
                {
                    labelCs.setConstraint(LabelConstraints.POSITION_PRESCRIPTION, LabelConstraints.NO_POSITION_PRESCRIPTION);
                }

                // Each label position pairs an AFFIXMENT_GROUP value with an on/off value for
                // OVER_EDGE_POSITIONING. A position outside 0..5 leaves both as they were.
                switch (labelInfo.getPosition())
                {
                    case 0: 
                                                        
                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.START_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, true);
                        break;


                    case 1:

                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.START_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, false);
                        break;

                    case 2:

                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.NO_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, true);
                        break;

                    case 3:

                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.NO_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, false);
                        break;

                    case 4:

                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.END_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, true);
                        break;

                    case 5:

                        labelCs.setConstraint(LabelConstraints.AFFIXMENT_GROUP, LabelConstraints.END_AFFIXMENT_GROUP);
                        labelCs.setConstraint(LabelConstraints.OVER_EDGE_POSITIONING, false);
                        break;
                }
                // Descriptors are listed in the shape's label order; write-back pairs them with
                // labels by that same order.
                labels.Add(labelDesc);
            }
            dstInfo.LabelDescriptors = labels;
        }

        /// <summary>
		/// Copies all geometry data from EdgeInfo to link
		/// </summary>
 
        private bool copyGeomData(EdgeInfo srcInfo, IDiagramLink dstLink, Hashtable labelsToUpdate)
        {
            // Strips from both ends the same optional boxes that the link-to-edge copy added,
            // writing box locations and decoration centre and angle back to the link. Link points
            // are then rebuilt from the remaining line segments. Ignored classes, shapeless links
            // and empty bodies return false.
            int from = 0;
            int to = srcInfo.Body.Count - 1;
            if (myIgnoredElementsFrom.Contains(dstLink.getRegistrationClass()))
            {
                return false;
            }
			
            // willChange and changed bracket the update, with events locked in between. The
            // finally unlocks and sends the BOUNDS change even on the early returns inside the
            // try.
            dstLink.willChange();
            try
            {
                dstLink.EventsLocked = true;
                ILinkShape dstLinkShape = dstLink.LinkShape;
                if (dstLinkShape == null)
                {
                    return false;
                }
                if (srcInfo.Body.Count == 0)
                {
                    // the edge body is empty, so the link should not exist
                    DebugMonitor.Trace(this, DebugMonitor.TC_DEBUG, "Edge.Info body is empty", "Edge.Info body is empty. srcInfo: " + srcInfo + ", dstLink: " + dstLink + "link src=" + dstLink.Source.ElementEntity + ", link dest=" + dstLink.Destination.ElementEntity);
                    return false;
                }
                if (srcInfo.Body[from] is EdgeSegmentStableBox)
                {
                    EdgeSegmentStableBox sourceBox = (EdgeSegmentStableBox)srcInfo.Body[from];
                    Size actSize = dstLink.SourceBoxSize;
                    if (!actSize.IsEmpty)
                    {
                        // The box location is written only while the link still has a box of
                        // nonzero size, but the index always moves past the box segment.
                        dstLink.SourceBoxLocation = sourceBox.getBoundsTo(System.Drawing.Rectangle.Empty).Location;
                    }
                    from++;
                }
                if (srcInfo.Body[from] is EdgeSegmentRotatedBox)
                {
                    EdgeSegmentRotatedBox sourceBox = (EdgeSegmentRotatedBox) srcInfo.Body[from];
                    if (dstLinkShape.LinkStyle.AutomaticStartDecoration != null)
                    {
                        dstLinkShape.LinkStyle.AutomaticStartDecoration.setCenter(sourceBox.CenterX, sourceBox.CenterY);
                        // The rotation angle is rebuilt in degrees from the box's sine and cosine.
                        dstLinkShape.LinkStyle.AutomaticStartDecoration.setRotationAngle((float)Elrevia.Together.Diagram.Layout.stub.Util.getAngleDegrees(sourceBox.SinRA, sourceBox.CosRA));
                    }
                    from++;
                }
                if (srcInfo.Body[to] is EdgeSegmentStableBox)
                {
                    EdgeSegmentStableBox destBox = (EdgeSegmentStableBox)srcInfo.Body[to];
                    if (!dstLink.DestinationBoxSize.IsEmpty)
                    {
                        dstLink.DestinationBoxLocation = destBox.getBoundsTo(System.Drawing.Rectangle.Empty).Location;
                    }
                    to--;
                }
                if (srcInfo.Body[to] is EdgeSegmentRotatedBox)
                {
                    EdgeSegmentRotatedBox destBox = (EdgeSegmentRotatedBox) srcInfo.Body[to];
                    if (dstLinkShape.LinkStyle.AutomaticEndDecoration != null)
                    {
                        dstLinkShape.LinkStyle.AutomaticEndDecoration.setCenter(destBox.CenterX, destBox.CenterY);
                        dstLinkShape.LinkStyle.AutomaticEndDecoration.setRotationAngle((float)Elrevia.Together.Diagram.Layout.stub.Util.getAngleDegrees(destBox.SinRA, destBox.CosRA));
                    }
                    to--;
                }
                System.Collections.IList points = new System.Collections.ArrayList();
                // Points are the first segment's out point followed by each segment's in point.
                // Example: body [stable, line A, line B] gives from 1, to 2 and points A.out,
                // A.in, B.in.
                points.Add(((EdgeSegmentLine)srcInfo.Body[from]).OutPoint);
                for (int i = from; i <= to; ++i)
                {
                    EdgeSegmentLine segment = (EdgeSegmentLine)srcInfo.Body[i];
                    points.Add(segment.InPoint);
                }
                dstLinkShape.setPoints(points);
                if (srcInfo.LabelDescriptors != null)
                {
                    System.Collections.IEnumerator descIterator = srcInfo.LabelDescriptors.GetEnumerator();
                    // Descriptors are matched to labels by position in the two sequences.
                    System.Collections.IEnumerator it = dstLink.LinkShape.GetLabelsInfos().GetEnumerator();
                    while (it.MoveNext())
                    {
                        ILinkLabelInfo labelInfo = (ILinkLabelInfo)it.Current;
                        descIterator.MoveNext();
                        LabelDescriptor actDesc = (LabelDescriptor)descIterator.Current;
                        INodeShape labelShape = labelInfo.getLabel();
                        // Labels that are not property shapes always move. A property label moves
                        // only when no filter covers this link, or when the link's filter names
                        // that shape.
                        if (!(labelShape is PropertySatelliteShape) || labelsToUpdate == null || !labelsToUpdate.ContainsKey(dstLink) || ((Hashtable)labelsToUpdate[dstLink]).ContainsKey(labelShape))
                        {
                            labelShape.Location = new System.Drawing.Point(actDesc.X, actDesc.Y);
                            labelShape.Size = new System.Drawing.Size(actDesc.Width, actDesc.Height);
                        }
                    }
                }
            }
            finally
            {
                dstLink.EventsLocked = false;
				dstLink.changed(EventCategory.BOUNDS);
            }
            return true;
        }
 
        private void resetLinkLabels(IDiagramLink link)
        {
            // In auto layout mode link are routed without moving of nodes
            // so it is necessary reset floated labels position
            try
            {
                // Exceptions are swallowed so that a failure on one link's labels does not stop
                // routing or layout. Resetting sets POSITION_PRESCRIPTION of every label
                // descriptor back to the automatic value.
                var info = d2g[link];
                if (info != null && info is EdgeInfo)
                {
                    var edgeInfo = (EdgeInfo) info;
                    // The engine's own edge for the info holds the label objects whose descriptors
                    // are reset.
                    var edge = this.myLayoutManager.getEdge(edgeInfo);
                    System.Collections.IList labels = edge.Labels;
                    if (labels != null)
                    {
                        System.Collections.IEnumerator it = labels.GetEnumerator();
                        while (it.MoveNext())
                        {
                            com.tormera.modules.nlayout.graph.edge.Label label = (com.tormera.modules.nlayout.graph.edge.Label) it.Current;
                            var desc = label.getDescriptor();
                            desc.Constraints.setConstraint(LabelConstraints.POSITION_PRESCRIPTION, LabelConstraints.NO_POSITION_PRESCRIPTION);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void resetAllDiagramLinkLabels()
        {
            // Covers every element of the diagram found through Diagram and resets the labels of
            // each link among them.
            System.Collections.IEnumerator it = this.Diagram.Elements.GetEnumerator();
            while (it.MoveNext())
            {
                IDiagramElement element = (IDiagramElement)it.Current;
                if (element is IDiagramLink)
                {
                    resetLinkLabels((IDiagramLink)element);
                }
            }
        }

        public virtual void debugPrint(String s)
        {
        }
		
 
        public virtual void debugClear()
        {
        }
		
        public virtual void toggleLayoutDebugWindow()
        {
        }
		
        public virtual Elrevia.Together.Diagram.Basics.Diagram.IDiagramDrawing Diagram
        {
		    get
		    {
                // Resolved on every access by looking the uin up in the model and asking the
                // drawing manager for its drawing; nothing is cached.
                return Elrevia.Together.Diagram.Basics.Diagram.DiagramDrawingManagerAccess.Manager.getDiagram((ReferenceCollection)Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(myDiagramUin));
			}
        }
        
 
        public virtual String getDiagramUin()
        {
            return myDiagramUin;
        }

        /// <summary>
		/// Toggles projection of inheritance links between rectilinear and straight one
		/// </summary>
 
        public virtual void setInheritanceLinksRectilinearRepresentation(bool rectilinear)
        {
            // Flips the stored mode. Then, for each remembered inheritance link, its info is
            // refreshed and HIERARCHICAL and LINEAR_REPRESENTATION are set opposite to each other.
            myInheritanceRectilinear = !myInheritanceRectilinear;
            InfoStore infos = LayoutAccess.LayoutFactoryManager.GraphElementFactory.createInfoStore();
 
            System.Collections.IDictionaryEnumerator it = myInheritanceLinks.GetEnumerator();
            while (it.MoveNext())
            {
                IDiagramLink actLink = (IDiagramLink)it.Key;
                EdgeInfo actEdgeInfo = getEdgeInfoForLink(actLink, false);
                if (actEdgeInfo != null)
                {
                    ConstraintSet cs = actEdgeInfo.Constraints;
                    cs.setConstraint(EdgeConstraints.HIERARCHICAL, myInheritanceRectilinear);
                    cs.setConstraint(EdgeConstraints.LINEAR_REPRESENTATION, !myInheritanceRectilinear);
                    System.Collections.ArrayList newBody = new System.Collections.ArrayList();
                    System.Collections.IList oldBody = actEdgeInfo.Body;
                    // The body keeps every non-line segment but only the first line segment, with
                    // its points cleared to empty, so the engine routes the edge anew. Example:
                    // [box, line, line, line] becomes [box, line].
                    bool notFirst = true;
                    for (int i = 0; i < oldBody.Count; ++i)
                    {
                        EdgeSegment es = (EdgeSegment) oldBody[i];
                        if (es.Type == EdgeSegmentConstants.LINE)
                        {
                            if (notFirst)
                            {
                                EdgeSegmentLine line = ((EdgeSegmentLine)es);
                                line.InPoint = Point.Empty;
                                line.OutPoint = Point.Empty;
                                newBody.Add(line);
                                notFirst = false;
                            }
                        }
                        else
                        {
	                        newBody.Add(es);
                        }
                    }
                    actEdgeInfo.Body = newBody;
                    infos.addEdgeInfo(actEdgeInfo);
                }
            }
            // The rebuilt edges go through an ordinary reshape and write-back, without the
            // label-placing instruction.
            infos = this.myLayoutManager.selectedGroupReshaped(infos, null);
            updateDiagramFromInfo(infos, null, false);
        }

        public virtual System.Collections.IEnumerator getAlgorithmsNames()
        {
            // Copies the manager's names into a new list, so the returned enumerator does not
            // depend on the manager's list. Each entry must be a String.
            System.Collections.IList names = myLayoutManager.AlgorithmsNames;
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();
            for (int i = 0; i < names.Count; ++i)
            {
                String name = (String)names[i];
                retVal.Add(name);
            }
			
            return retVal.GetEnumerator();
        }	
    }
}
