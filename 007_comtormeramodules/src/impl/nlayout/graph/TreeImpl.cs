/*
 * Keeps a rooted tree on top of ordinary graph storage. Vertices and edges live in the GraphImpl
 * base, while the tree structure in myCore records, by id, each node's parent, its children and
 * the edge that binds it to its parent. Nodes enter only through addNode, which writes to both
 * stores; the public addVertex and addEdge overloads add nothing. Navigation and removal ask
 * myCore for ids and then resolve those ids to objects through the base graph.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.graph.structure.impl.tree;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
namespace com.tormera.modules.impl.nlayout.graph {

public class TreeImpl : GraphImpl, Tree {
    public virtual Vertex EntryVertex {
        get {
            GraphElementId rootId = myCore.RootId;
            if (rootId == null) {
                return null;
            }
            return getVertex(myCore.RootId);
        }
        // Null is ignored, and so is any vertex whose id is not already in the tree, so the root
        // can only move to an existing node.
        set {
            if (value == null) {
                return;
            }
            GraphElementId newRoot = value.Id;
            if (containsVertex(newRoot)) {
                myCore.RootId = newRoot;
            }
        }

    }
    
    public virtual GraphElementId EntryVertexId {
        get {
            return myCore.RootId;
        }
        
    }
    /// <summary>
    /// Emptiness comes from the tree structure, not from the base graph's vertex set.
    /// </summary>
    public override bool Empty {
        get {
            return myCore.Empty;
        }
        
    }
    
    /// <summary>
    /// Adds entryVertex as the first node, with no parent and no bind edge, and makes it the root.
    /// entryVertex must not be null: addNode would skip it, but the next line would then throw when
    /// it reads Id. The myCore initializer runs in the chained constructor before the base call, so
    /// myCore already exists at this point.
    /// </summary>
    public TreeImpl(GraphElementId id, Vertex entryVertex):this(id) {
        addNode(entryVertex, null, null);
        myCore.RootId = entryVertex.Id;
    }
 
    private com.tormera.modules.nlayout.graph.structure.TreeStructure myCore = new TopologyStructure();

    public TreeImpl(GraphElementId id):base(id) {
    }
    
    public override String ToString() {
        return "Tree: entreVertexId = " + EntryVertexId + ";\n structure: "
                + myCore + "\n" + base.ToString();
    }

    /// <summary>
    /// These four overloads return false and add nothing, so addNode is the only way to put a
    /// vertex or edge into the tree.
    /// </summary>
    public virtual bool addVertex(GraphElementId vertexId) {
        return false;
    }

    public override bool addVertex(Vertex vertex) {
        return false;
    }

    public virtual bool addEdge(GraphElementId edgeId) {
        return false;
    }

    public override bool addEdge(Edge edge) {
        return false;
    }
    
    /// <summary>
    /// Reads the vertex's own hierarchy parent, not the tree parent, before base.addVertex and
    /// writes it back afterwards, so the vertex keeps that link whatever the base call does to it.
    /// A null vertex is ignored. A null parent or bindEdge is recorded as a null id, which is how
    /// the entry node is stored.
    /// </summary>
    public virtual void addNode(Vertex vertex, Vertex parent, Edge bindEdge) {
        if (vertex == null) {
            return;
        }
        var realParent = vertex.getParent();
        base.addVertex(vertex);
        vertex.setParent(realParent);
        if (bindEdge != null) {
            base.addEdge(bindEdge);
        }
        GraphElementId parentId = null;
        if (parent != null) {
            parentId = parent.Id;
        }
        GraphElementId bindEdgeId = null;
        if (bindEdge != null) {
            bindEdgeId = bindEdge.Id;
        }
        myCore.addNode(vertex.Id, parentId, bindEdgeId);
    }

    public virtual GraphElementId getParentId(GraphElementId vertexId) {
        return myCore.getParentId(vertexId);
    }
    
    public virtual Vertex getParent(GraphElementId vertexId) {
        GraphElementId parent = myCore.getParentId(vertexId);
        if (parent == null) {
            return null;
        }
        return getVertex(parent);
    }
    
    public virtual System.Collections.IEnumerator getChildrenIds(GraphElementId vertexId) {
        return myCore.getChildrenIds(vertexId);
    }
    
    /// <summary>
    /// A null id gives null, not an empty list. Child ids that the base graph cannot resolve to a
    /// vertex are skipped.
    /// </summary>
    public override System.Collections.IList getChildren(GraphElementId vertexId) {
        if (vertexId == null) {
            return null;
        }
        var res = new System.Collections.ArrayList();
        IEnumerator childrenIds = myCore.getChildrenIds(vertexId);
        while (childrenIds.MoveNext()) {
            Vertex localVertex = getVertex((GraphElementId)childrenIds.Current);
            if (localVertex != null) {
                res.Add(localVertex);
            }
        }
        return res;
    }

    public virtual Edge getBindEdge(GraphElementId childId) {
        if (childId == null) {
            return null;
        }
        GraphElementId bindEdgeId = myCore.getBindEdgeId(childId);
        if (bindEdgeId == null) {
            return null;
        }
        return getEdge(bindEdgeId);
    }
    
    public virtual bool isLeaf(GraphElementId nodeId) {
        return myCore.isLeaf(nodeId);
    }
    
    public virtual bool isRoot(GraphElementId nodeId) {
        return myCore.isRoot(nodeId);
    }
    
    /// <summary>
    /// Returns the id enumerated just before nodeId among its parent's children. The first child,
    /// the root and an id that is not found all give null.
    /// </summary>
    public virtual GraphElementId getLeftBrotherId(GraphElementId nodeId) {
        GraphElementId parentId = myCore.getParentId(nodeId);
        if (parentId == null) {
            return null;
        }
        IEnumerator childrenIds = myCore.getChildrenIds(parentId);
        GraphElementId prev = null;
        while (childrenIds.MoveNext()) {
            GraphElementId cur = (GraphElementId)childrenIds.Current;
            if (cur.CompareTo(nodeId) == 0) {
                return prev;
            }
            prev = cur;
        }
        return null;
    }
    
    /// <summary>
    /// Walks the parent's children in enumeration order and returns the id just after nodeId; the
    /// last child, the root, or an id not found gives null.
    /// </summary>
    public virtual GraphElementId getRightBrotherId(GraphElementId nodeId) {
        GraphElementId parentId = myCore.getParentId(nodeId);
        if (parentId == null) {
            return null;
        }
        IEnumerator childrenIds = myCore.getChildrenIds(parentId);
        while (childrenIds.MoveNext()) {
            GraphElementId cur = (GraphElementId)childrenIds.Current;
            if (cur.CompareTo(nodeId) == 0) {
                return childrenIds.MoveNext() ? (GraphElementId)childrenIds.Current : null;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Returns the first child id the structure enumerates, or null when there are no children.
    /// getLeftMostChildId below walks the whole enumeration and returns the last id instead.
    /// </summary>
    public virtual GraphElementId getRightMostChildId(GraphElementId nodeId) {
        if (nodeId == null) {
            return null;
        }
        IEnumerator childrenIds = myCore.getChildrenIds(nodeId);
        return childrenIds.MoveNext() ? (GraphElementId)(childrenIds.Current) : null;
    }
    
    public virtual GraphElementId getLeftMostChildId(GraphElementId nodeId) {
        if (nodeId == null) {
            return null;
        }
        IEnumerator childrenIds = myCore.getChildrenIds(nodeId);
        Object curId = null;
        while (childrenIds.MoveNext()) {
            curId = childrenIds.Current;
        }
        return (GraphElementId)curId;
    }
    
    public virtual int getDepth() {
        return myCore.Empty ? 0 : getDepth(myCore.RootId);
    }
    
    /// <summary>
    /// Counts nodes, not edges, on the longest downward path, so a leaf gives 1. Example: root r
    /// with child a, and a with child b, gives 1 for b, 2 for a and 3 for r; the empty-tree case
    /// returns 0 from the overload above.
    /// </summary>
    public virtual int getDepth(GraphElementId localRootId) {
        if (myCore.isLeaf(localRootId)) {
            return 1;
        }
        IEnumerator childrenIds = myCore.getChildrenIds(localRootId);
        int max = 0;
        while (childrenIds.MoveNext()) {
            max = Math.Max(max, getDepth((GraphElementId)childrenIds.Current));
        }
        return max + 1;
    }
    
    /// <summary>
    /// Each id that myCore reports as removed is then deleted from the base graph with deleteStar.
    /// The result is true only if every deletion succeeds, but every id is still processed after a
    /// failure, because subresult is computed before the &amp;&amp;. An empty list gives true and a
    /// null id gives false.
    /// </summary>
    public virtual bool removeSubtreeWithNode(GraphElementId removedChildId) {
        bool resultOfRemoveStar = true;
        if (removedChildId == null) {
            return false;
        }
        System.Collections.IList curList = myCore.removeSubtreeWithNode(removedChildId);
        for (int i = 0; i < curList.Count; i++) {
            bool subresult = deleteStar((GraphElementId) curList[i], null);
            resultOfRemoveStar = resultOfRemoveStar && subresult;
        }
        return resultOfRemoveStar;
    }
    
    /// <summary>
    /// Same cleanup as removeSubtreeWithNode, driven by the ids that myCore.removeSubtree returns.
    /// </summary>
    public virtual bool removeSubtree(GraphElementId removedChildId) {
        bool resultOfRemoveStar = true;
        if (removedChildId == null) {
            return false;
        }
        System.Collections.IList curList = myCore.removeSubtree(removedChildId);
        for (int i = 0; i < curList.Count; i++) {
            bool subresult = deleteStar((GraphElementId) curList[i], null);
            resultOfRemoveStar = resultOfRemoveStar && subresult;
        }
        return resultOfRemoveStar;
    }
}
}
