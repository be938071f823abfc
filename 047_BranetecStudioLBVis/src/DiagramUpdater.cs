/*
 * Builds diagram shapes from an LB model and keeps them in step with it. UpdateTotal walks the
 * model's top-level nodes, and addNode recurses into their subnodes, before it adds the links.
 * UpdateDelta works in a fixed order: it removes deleted elements, sorts added ones into node and
 * link queues, and handles changed ones, which may queue more adds. It then creates the queued
 * nodes and, last, the queued links. The order matters because addLink skips a link when either
 * end has no shape yet.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Basics.Util;

namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Update diagram according to model's content
    /// </summary>	
    internal class DiagramUpdater
    {
        /// <summary>
        /// Created on first access of Instance and reused afterwards; the class keeps no other
        /// state, so one instance serves every diagram passed in.
        /// </summary>
        private static DiagramUpdater myInstance = null;
        internal static DiagramUpdater Instance
        {
            get
            {
                if (myInstance == null)
                    myInstance = new DiagramUpdater();
                return myInstance;
            }
        }

        /// <summary>
        /// Populate the drawing from model
        /// </summary>
        /// <param name="diagram"></param>
        internal void UpdateTotal(LBDiagram diagram)
        {
            // add nodes			
            for (int i = 0; i < diagram.Model.getNodeCount(); ++i)
            {
                // Only top-level nodes are listed here; addNode creates each node's subnodes
                // recursively, so they are not visited separately.
                int topNodeId = diagram.Model.getNode(i);
                addNode(topNodeId, diagram.AsLBElement, diagram);
            }
            // add links
            for (int i = 0; i < diagram.Model.getLinkCount(); ++i)
            {
                // Links come after all nodes because addLink finds both end shapes by model id and
                // adds nothing if either is missing.
                int linkId = diagram.Model.getLink(i);
                addLink(linkId, diagram);
            }
        }

        /// <summary>
        /// update diagram from model
        /// </summary>
        /// <param name="diagram"></param>
        internal void UpdateDelta(LBDiagram diagram)
        {
            ILBModel model = diagram.Model;

            // remove deleted elements
            for (int i = 0; i < model.getDeletedCount(); ++i)
            {
                int deletedModelId = model.getDeletedElement(i);
                // A deleted element can already be gone, for example a link removed while its end
                // node was removed earlier in this loop, so the lookup yields null and it is
                // skipped.
                int deletedId = diagram.GetIdByModelId(deletedModelId);
                IDElement diagel = diagram.getDiagramElement(deletedId);
                if (diagel == null)
                    continue; // removed earlier
                // These literals have the same values as LBElementKind.Node, Subnode and Link;
                // other kinds are ignored.
                switch (diagel.Kind)
                {
                    case "Node":
                    case "Subnode":
                        removeNode((IDNode)diagel, diagram);
                        break;
                    case "Link":
                        removeLink((IDLink)diagel, diagram);
                        break;
                    default:
                        break;
                }
            }

            // Adds are queued rather than done here so that every node exists before any link that
            // needs it is built.
            List<int> addedLinks = new List<int>();
            List<int> addedNodes = new List<int>();

            // collect data about added elements
            for (int i = 0; i < model.getAddedCount(); ++i)
            {
                int addedModelId = model.getAddedElement(i);
                // The kind comes from the model, since added elements have no shape yet.
                string kind = model.getProperty(addedModelId, LBModelProperties.Kind);
                switch (kind)
                {
                    case LBElementKind.Node:
                    case LBElementKind.Subnode:
                        addedNodes.Add(addedModelId);
                        break;
                    case LBElementKind.Link:
                        addedLinks.Add(addedModelId);
                        break;
                    default:
                        break;
                }
            }

            // handle updated elements
            for (int i = 0; i < model.getChangedCount(); ++i)
            {
                int changedModelId = model.getChangedElement(i);
                int changedId = diagram.GetIdByModelId(changedModelId);
                IDElement diagel = diagram.getDiagramElement(changedId);
                string kind = model.getProperty(changedModelId,
                                                LBModelProperties.Kind);
                // A changed element without a shape is queued only if it is now a link with a
                // positive id that is not already queued; other shapeless changes are dropped.
                if (diagel == null)
                { // element wasn't added earlier
                    if (kind == LBElementKind.Link && changedModelId > 0 && !addedLinks.Contains(changedModelId))
                    // check if element's kind was changed
                        addedLinks.Add(changedModelId);
                    continue;
                }
                switch (kind)
                {
                    case LBElementKind.Node:
                        updateView(diagel);
                        // Nodes whose bounds aren't persistent keep their current bounds; stored
                        // coordinates are applied only to persistent ones.
                        if (!diagel.IsBoundsPersistent)
                            break; // update before bounds are set
                        string coord = diagram.Model.getProperty(
                                           changedModelId, LBModelProperties.Coordinates);
                        DesignPropUtil.SetNodeBounds(coord, (IDNode)diagel);
                        break;
                    case LBElementKind.Subnode:
                        updateView(diagel);
                        break;
                    case LBElementKind.Link:
                        bool legacyLink = false;
                        bool reroute = false;
                        IDLink link = (IDLink)diagel;
                        // A negative source or destination id marks a link end the model doesn't
                        // give; such a link is removed below and not queued again.
                        int srcModelId = diagram.Model.getLinkSource(changedModelId);
                        //fix for older projects
                        if (srcModelId < 0)
                        {
                            legacyLink = true;
                        }
                        else
                        {
                            IDElement src = diagram.getDiagramElement(diagram.GetIdByModelId(srcModelId));
                            // A source with no shape is queued in addedNodes, so it is created
                            // before the queued links, and the link is rebuilt. A source whose
                            // shape differs from link.Source.Parent also causes a rebuild.
                            if (src == null)
                            { // element wasn't added earlier
                                if (!addedNodes.Contains(srcModelId))
                                    addedNodes.Add(srcModelId);
                                reroute = true;
                            }
                            else if (src != link.Source.Parent)
                                reroute = true;
                        }
                        int dstModelId = diagram.Model.getLinkDest(changedModelId);
                        //fix for older projects
                        if (dstModelId < 0)
                        {
                            legacyLink = true;
                        }
                        else
                        {
                            IDElement dst = diagram.getDiagramElement(diagram.GetIdByModelId(dstModelId));
                            // The destination end gets the same handling as the source end above.
                            if (dst == null)
                            { // element wasn't added earlier
                                if (!addedNodes.Contains(dstModelId))
                                    addedNodes.Add(dstModelId);
                                reroute = true;
                            }
                            else if (dst != link.Destination.Parent)
                                reroute = true;
                        }
                        //for old projects
                        if (legacyLink)
                        {
                            // A legacy link is only removed; it is never re-added in this pass.
                            removeLink(link, diagram);
                        }
                        else if (reroute)
                        {
                            // A reroute removes the link, which also drops any connector shapes at
                            // subnode ends, and queues it so addLink rebuilds it with connectors
                            // for the current ends.
                            removeLink(link, diagram);
                            addedLinks.Add(changedModelId);
                        }
                        else
                            updateView(link);
                        break;
                    default:
                        break;
                }
            }
            // add newly added elements                  
            foreach (int addedModelId in addedNodes)
            {
                // A node is queued once, whether from the added list or as a missing link end,
                // and each entry is processed here.
                string kind = model.getProperty(addedModelId, LBModelProperties.Kind);
                switch (kind)
                {
                    case LBElementKind.Node:
                        {
                            // A top-level node is attached to the diagram's own element, as in
                            // UpdateTotal.
                            addNode(addedModelId, diagram.AsLBElement, diagram);
                        }
                        break;
                    case LBElementKind.Subnode:
                        {
                            int parentModelId = model.getSubNodeParent(addedModelId);

                            // A subnode needs its parent's shape; if the parent has none, or it
                            // isn't an ILBElement, the subnode is skipped.
                            int parentId = diagram.GetIdByModelId(parentModelId);
                            ILBElement nodeel = diagram.getDiagramElement(parentId) as ILBElement;
                            if (nodeel != null)
                            {
                                addNode(addedModelId, nodeel, diagram);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // Links run last, after every queued node has been given a shape.
            foreach (int addedModelId in addedLinks)
            {
                addLink(addedModelId, diagram);
            }
        }

        /// <summary>
        /// Views are refreshed with events locked, so a single changed() notification follows
        /// instead of one per internal edit.
        /// </summary>
        private void updateView(IDElement diagel)
        {
            diagel.EventsLocked = true;
            diagel.updateView();
            diagel.EventsLocked = false;
            diagel.changed();
        }

        private ILBElement addNode(int nodeId, ILBElement parent, LBDiagram diagram)
        {
            string kind = diagram.Model.getProperty(nodeId, LBModelProperties.Kind);
            // NextId maps the model id to a diagram id. An unknown kind makes createNode return
            // null, and nothing is attached or registered.
            ILBElement nodeel = createNode(kind, diagram.NextId(nodeId), nodeId, parent);
            if (nodeel == null)
                return null;
            parent.addChildElement(nodeel);

            // register shape before setting custom bounds
            int registrationmode = ExtendedEventCategory.ADDED;
            if (nodeel.IsBoundsPersistent)
            {
                string coord = diagram.Model.getProperty(nodeId, LBModelProperties.Coordinates);
                // An empty rectangle from SetNodeBounds means the stored coordinates gave no
                // bounds. The node is then registered as needing layout, and the diagram's
                // NeedLayout flag is set.
                if (DesignPropUtil.SetNodeBounds(coord, (IDNode)nodeel).IsEmpty)
                {
                    registrationmode = ExtendedEventCategory.ADDED_LAYOUT_REQUIRED;
                    diagram.NeedLayout = true; // default position used
                }
            }
            diagram.registerDiagramElement(nodeel, registrationmode);
            // after remembering bounds
            nodeel.EventsLocked = true;
            // containees
            for (int j = 0; j < diagram.Model.getSubNodeCount(nodeId); ++j)
            {
                // Each subnode is built recursively under this node while its events are locked;
                // updateView and one changed() call then run for the whole subtree.
                int childId = diagram.Model.getSubNode(nodeId, j);
                addNode(childId, nodeel, diagram);
            }
            nodeel.updateView();
            nodeel.EventsLocked = false;
            nodeel.changed();
            return nodeel;
        }

        private ILBElement createNode(string kind, int id, int modelId,
                                      ILBElement parent)
        {
            // Kinds other than Node and Subnode give null, and the caller treats null as nothing
            // to add.
            switch (kind)
            {
                case LBElementKind.Node:
                    return new LBNodeShape(id, modelId, parent);
                case LBElementKind.Subnode:
                    return new LBSubNodeShape(id, modelId, parent);
                default:
                    return null;
            }
        }

        private void removeNode(IDNode node, LBDiagram diagram)
        {
            if (node == null)
                return;

            // Removal order: connected links first so no link is left pointing at a removed shape,
            // then child shapes recursively, then this node is detached from its parent and
            // unregistered.
            node.willChange();
            node.EventsLocked = true;
            foreach (IDLink link in diagram.getConnectedLinks(node))
            {
                removeLink(link, diagram);
            }
            if (node.ElementContainer != null)
            {
                // guard against multiple deletion
                foreach (IDElement child in node.ElementContainer.getDiagramElements())
                {
                    removeNode((IDNode)child, diagram);
                }
            }
            ((ILBElement)node.Parent).removeChildElement(node);
            diagram.unregisterDiagramElement(node);
        }

        private IDLink addLink(int linkId, LBDiagram diagram)
        {
            // If either end has no shape, the result is null; UpdateTotal and UpdateDelta ignore
            // the return value, so such a link is not drawn.
            int srcModelId = diagram.Model.getLinkSource(linkId);
            int dstModelId = diagram.Model.getLinkDest(linkId);

            int srcId = diagram.GetIdByModelId(srcModelId);
            int dstId = diagram.GetIdByModelId(dstModelId);
            IDElement srcDie = diagram.getDiagramElement(srcId);
            IDElement dstDie = diagram.getDiagramElement(dstId);

            if (srcDie == null || dstDie == null)
                return null;

            // A subnode end gets a new ConnectorShape child that becomes the link's real end.
            // NextId(-1) allocates a diagram id with no model element behind it, and every link at
            // a subnode gets its own connector.
            if (srcDie.Kind == LBElementKind.Subnode)
            {
                LBSubNodeShape.ConnectorShape cs =
                    new LBSubNodeShape.ConnectorShape(diagram.NextId(-1), srcDie);
                ((ILBElement)srcDie).addChildElement(cs);
                diagram.registerDiagramElement(cs, ExtendedEventCategory.ADDED_LAYOUT_REQUIRED);
                srcDie = cs;
            }
            if (dstDie.Kind == LBElementKind.Subnode)
            {
                LBSubNodeShape.ConnectorShape cs =
                    new LBSubNodeShape.ConnectorShape(diagram.NextId(-1), dstDie);
                ((ILBElement)dstDie).addChildElement(cs);
                diagram.registerDiagramElement(cs, ExtendedEventCategory.ADDED_LAYOUT_REQUIRED);
                dstDie = cs;
            }
            // The link shape uses RootDiagramNode as its parent and is held by the diagram
            // element, whatever containers its ends are in.
            LBLinkShape linkel = new LBLinkShape(diagram.NextId(linkId), linkId,
                                            diagram.RootDiagramNode, srcDie, dstDie);
            diagram.AsLBElement.addChildElement(linkel);

            // register shape before setting custom bounds
            string coord = diagram.Model.getProperty(linkId, LBModelProperties.Coordinates);
            // A false result from SetLinkPoints means no stored points were applied, so NeedLayout
            // is set. The link itself is always registered as needing layout.
            if (!DesignPropUtil.SetLinkPoints(coord, linkel))
            {
                diagram.NeedLayout = true; // default position used
            }
            diagram.registerDiagramElement(linkel, ExtendedEventCategory.ADDED_LAYOUT_REQUIRED);
            linkel.EventsLocked = true;
            linkel.updateView();
            linkel.EventsLocked = false;
            linkel.changed();
            return linkel;
        }

        private void removeLink(IDLink link, LBDiagram diagram)
        {
            if (link == null)
                return;

            link.willChange();

            // Both ends are read before unregistering so that the connectors this link owned can
            // be removed after it.
            IDElement src = link.Source;
            IDElement dst = link.Destination;
            diagram.AsLBElement.removeChildElement(link);
            diagram.unregisterDiagramElement(link);

            // Connector ends were made for this link alone by addLink, so they are detached from
            // their subnode and unregistered with it; plain node ends stay.
            if (src.Kind == LBSubNodeShape.ConnectorShape.ConnectorKind)
            {
                ((ILBElement)src.Parent).removeChildElement(src);
                diagram.unregisterDiagramElement(src);
            }
            if (dst.Kind == LBSubNodeShape.ConnectorShape.ConnectorKind)
            {
                ((ILBElement)dst.Parent).removeChildElement(dst);
                diagram.unregisterDiagramElement(dst);
            }
        }
    }
}
