/*
 * Applies model changes to the class tree without rebuilding it. A delta is split into added,
 * changed and deleted elements, each wrapped with SciElementWrapper. update then inserts nodes for
 * added elements, refreshes and re-sorts nodes that match changed ones, and removes nodes that lie
 * inside deleted ones. The selection saved before the deletion phase is restored afterwards;
 * deleting the selected node moves it to the parent. Children are loaded lazily: only expanded,
 * filled nodes are visited or updated. insertNode(SciElement) builds the path to an element on
 * demand through its parents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.SCI;
namespace ClassBrowser.impl.view {
/* ClassTreeUpdater */
internal class ClassTreeUpdater {
    TreeView tv;
    ClassBrowserFacade facade;
    /// <summary>
    /// Set by update; processDeletedNodes moves it to the parent of a removed node, or clears it
    /// when a top-level node is removed.
    /// </summary>
    SciTreeNode savedSelection;

    public ClassTreeUpdater(TreeView tv,ClassBrowserFacade facade) {
        this.tv = tv;
        this.facade = facade;
    }

    private void addNotNull(List<SciElement> l,SciElement element) {
        if(element != null) {
            l.Add(element);
        }
    }

    /// <summary>
    /// Walks level by level and returns every nested class, not c itself. For example, A containing
    /// B, and B containing C, gives [B, C].
    /// </summary>
    private ICollection<SciElement> innerClasses(SciClass c) {
        List<SciClass> pool = new List<SciClass>();
        List<SciElement> ret = new List<SciElement>();

        pool.Add(c);//first: itself
        while(pool.Count != 0) {
            List<SciClass> innerPool = new List<SciClass>();
            foreach(SciClass i in pool) {
                foreach(SciClass j in i.Classes) {
                    innerPool.Add(j);
                    ret.Add(j);
                }
            }
            pool = innerPool;
        }
        return ret;
    }

    /// <summary>
    /// An inheritance link found in any of the three delta lists marks both of its ends as changed,
    /// skipping a null end, so their nodes are redrawn.
    /// </summary>
    private void collectDelta(SciDelta delta,out SciElement[] aadded,
        out SciElement[] achanged,out SciElement[] adeleted) {
        List<SciElement> added = new List<SciElement>();
        List<SciElement> changed = new List<SciElement>();
        List<SciElement> deleted = new List<SciElement>();

        // collect new
        foreach(SciElement i in delta.Added(SciDeltaObjectKind.ELEMENT)) {
            if(i is SciInheritance) {
                addNotNull(changed,((SciInheritance) i).Inheritor);
                addNotNull(changed,((SciReference) i).ReferencedElement);
            } else {
                added.Add(i);
            }
        }

        // collect changed
        foreach(SciElement i in delta.Changed(SciDeltaObjectKind.ELEMENT)) {
            if(i is SciInheritance) {
                addNotNull(changed,((SciInheritance) i).Inheritor);
                addNotNull(changed,((SciReference) i).ReferencedElement);
            } else if(i is SciNamespace) {
                changed.Add(i);
                // For namespaces of this language, the first class of kind UNIT is refreshed as
                // well.
                if(((SciObject) i).Language == "delphi") {
                    foreach(SciElement j in ((SciNamespace) i).Classes) {
                        if(j.Kind == SciElementKind.UNIT) {
                            changed.Add(j);
                            break;
                        }
                    }
                }
            } else {
                changed.Add(i);
                // Nested classes are refreshed too, because their nodes can show data taken from
                // the outer class.
                if(i is SciClass) {
                    changed.AddRange(innerClasses(((SciClass) i)));
                }
            }
        }

        // delete deleted
        foreach(SciElement i in delta.Deleted(SciDeltaObjectKind.ELEMENT)) {
            if(i is SciInheritance) {
                addNotNull(changed,((SciInheritance) i).Inheritor);
                addNotNull(changed,((SciReference) i).ReferencedElement);
            } else {
                // Deleting a unit also removes its containing namespace.
                if(i.Kind == SciElementKind.UNIT) {
                    deleted.Add(((SciClass) i).ContainingNamespace);
                }
                deleted.Add(i);
            }
        }

        aadded = added.ConvertAll<SciElement>(
                     delegate(SciElement sci) {
                         return SciElementWrapper.wrap(sci);
                     }).ToArray();

        achanged = changed.ConvertAll<SciElement>(
                       delegate(SciElement sci) {
                           return SciElementWrapper.wrap(sci);
                       }).ToArray();

        adeleted = deleted.ConvertAll<SciElement>(
                       delegate(SciElement sci) {
                           return SciElementWrapper.wrap(sci);
                       }).ToArray();
    }

    public void update(SciDelta delta) {
        SciElement[] added;
        SciElement[] changed;
        SciElement[] deleted;
        collectDelta(delta,out added,out changed,out deleted);
        update(added,changed,deleted);
    }

    /// <summary>
    /// Does nothing when all three arrays are empty. Nodes are added and refreshed in one batch,
    /// and deleted in a second batch after that. The saved selection is restored last and may have
    /// been moved to a parent or cleared.
    /// </summary>
    public void update(SciElement[] added,SciElement[] changed,
        SciElement[] deleted) {
        if((added.Length + changed.Length + deleted.Length) > 0) {
            savedSelection = (SciTreeNode) tv.SelectedNode;
            tv.BeginUpdate();
            foreach(SciElementWrapper w in added) {
                // In the container view an added element gets a single node. In other views its
                // nested containers get nodes as well.
                if(w.WrapperKind == SciElementWrapper.Kind.ELEMENT) {
                    if(facade.ViewType == ClassBrowserFacade.EViewType.CONTAINER) {
                        processAddedNode(w);
                    } else {
                        List<SciElement> pool = new List<SciElement>();
                        onlyLeaves(w,pool);
                        pool.ForEach(
                            delegate(SciElement leaf) {
                                processAddedNode(leaf);
                            }
                        );
                    }
                }
            }
            if(changed.Length > 0) {
                Action<SciTreeNode> action = delegate(SciTreeNode n) {
                    processChangedNodes(n,changed);
                };
                traverseTree(action,tv.Nodes);
            }
            tv.EndUpdate();
            tv.BeginUpdate();
            if(deleted.Length > 0) {
                processDeletedNodes(deleted);
            }
            tv.EndUpdate();
            tv.SelectedNode = savedSelection;
        }
    }

    public void addToTree(SciElement[] toAdd) {
        foreach(SciElement s in toAdd) {
            SciElementWrapper w = SciElementWrapper.wrap(s);
            processAddedNode(w);
        }
    }

    private void resortTree() {
        tv.Sort();
    }

    /// <summary>
    /// Expects a wrapper. A member is mapped to its containing class, so a changed member refreshes
    /// its class's node.
    /// </summary>
    private static SciElement getHierarchyNode(SciElement s) {
        switch (((SciElementWrapper) s).WrapperKind) {
            case SciElementWrapper.Kind.MEMBER : {
                    return ((SciMember) s).ContainingClass;
                }
            default : {
                    return s;
                }
        }
    }

    /// <summary>
    /// The node is refreshed and moved to its sorted place among its siblings when a non-deleted
    /// changed element matches it.
    /// </summary>
    private void processChangedNodes(SciTreeNode treeNode,
        SciElement[] changedElements) {
        Predicate<SciElement> pred = delegate(SciElement s) {
            return (s.Deleted == false)
            && (SciTreeNode.equalsEnough(treeNode.SciElement,getHierarchyNode(s)));
        };

        if(Array.Find<SciElement>(changedElements,pred) != null) {
            treeNode.Update();
            reinsertNode(treeNode.Parent,treeNode);
        }
    }

    /// <summary>
    /// Despite the name, this collects e and every nested container, depth first, and skips
    /// elements that are not containers. For example, namespace N holding class C with method m
    /// gives [N, C].
    /// </summary>
    private void onlyLeaves(SciElement e,List<SciElement> pool) {
        if(e == null) { //void element
            return;
        }
        if(e is SciContainer) {
            SciContainer c = (SciContainer) e;
            pool.Add(e);
            foreach(SciObject child in c.Objects) {
                onlyLeaves(child as SciElement,pool);
            }
        }
    }

    /// <summary>
    /// Inserts before the first sibling that compares greater or equal, otherwise appends. For
    /// example, for siblings A and C, if C.CompareTo(B) is at least 0, B goes to index 1.
    /// </summary>
    private void insertNode(TreeNodeCollection nc,SciTreeNode node) {
        int i = 0;
        for(; i < nc.Count;i++) {
            SciTreeNode n = ((SciTreeNode) nc[i]);
            int cmp = n.CompareTo(node);
            if(cmp >= 0)
            {
                nc.Insert(i,node);
                break;
            }
        }
        if(i == nc.Count) {
            nc.Add(node);
        }
    }

    private void reinsertNode(TreeNode parent,SciTreeNode node) {
        TreeNodeCollection nc =
            (parent == null) ? tv.Nodes : parent.Nodes;
        nc.Remove(node);
        insertNode(nc,node);
    }

    /// <summary>
    /// A node with a null parent belongs at the top level. A parent missing from the tree is added
    /// first, recursively, and the loop stops there. The new node is cloned into each copy of its
    /// parent that has been expanded; an unexpanded parent gets it when it fetches its children.
    /// </summary>
    private void processAddedNode(SciElement added) {
        {
            bool rootLike = false;

            SciTreeNode stn = SciTreeNodeFactory.newSciTreeNode(facade.ViewType,added);
            if(stn == null) {
                return;
            }
            SciTreeNode[] parents = stn.GetParents();
            foreach(SciTreeNode p in parents) {
                if(p == null) {
                    rootLike = true;
                } else {
                    List<SciTreeNode> tns = tns = TVUtil.findTreeNodes(p.SciElement,tv.Nodes);
                    if(tns.Count == 0) {
                        processAddedNode(p.SciElement);
                        break;
                    }
                    tns = TVUtil.findTreeNodes(p.SciElement,tv.Nodes); // after adding of parents to the tree
                    if(tns.Count == 0) {
                        // When the parent still has no node, the top-level ancestors of the new
                        // node are added instead, each one only if no root already holds its
                        // element.
                        List<SciTreeNode> rootLikes = findRoots(stn);
                        rootLikes.ForEach(
                            delegate(SciTreeNode root) {
                                bool inTree = false;
                                foreach(SciTreeNode n in tv.Nodes) {
                                    if(n.SciElement == root.SciElement) {
                                        inTree = true;
                                        break;
                                    }
                                }
                                if(!inTree) {
                                    tv.Nodes.Add(root);
                                    TVUtil.makeExpandable(root);
                                }
                            }
                        );
                    } else {
                        tns.ForEach(
                            delegate(SciTreeNode parent) {
                                if(!TVUtil.isUnexpanded(parent)) {
                                    SciTreeNode newNode = (SciTreeNode) stn.clone();
                                    insertNode(parent.Nodes,newNode);
                                    TVUtil.makeExpandable(newNode);
                                }
                            }
                        );
                    }
                }
            }
            if(rootLike) {
                bool inTree = false;
                foreach(SciTreeNode n in tv.Nodes) {
                    if(n.SciElement == stn.SciElement) {
                        inTree = true;
                    }
                }
                if(!inTree) {
                    tv.Nodes.Add(stn);
                    TVUtil.makeExpandable(stn);
                }
            }
        }
    }

    /// <summary>
    /// True when sameOrParent is subject itself or lies inside it. The walk goes up through
    /// containing classes and namespaces and stops at null or at the project's root namespace. For
    /// example, class N.C is inside namespace N.
    /// </summary>
    private bool isSameOrParent(SciElement subject,SciElement sameOrParent) {
        if(subject == sameOrParent) {
            return true;
        } else {
            subject = SciElementWrapper.wrap(subject);
            sameOrParent = SciElementWrapper.wrap(sameOrParent);

            SciNamespace smallestCommonNamespace =
                SciElementWrapper.wrap(((SciObject) subject).Project.RootNamespace);

            SciElement sole = sameOrParent;
            while(sole != null && sole != smallestCommonNamespace) {
                if(sole == subject) {
                    return true;
                }

                if(sole.Kind == SciElementKind.NAMESPACE) {
                    sole = ((SciNamespace) sole).ParentNamespace();
                } else if(((SciClass) sole).ContainingClass != null) {
                    sole = ((SciClass) sole).ContainingClass;
                } else {
                    sole = ((SciClass) sole).ContainingNamespace;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A node goes away when its element is a deleted element or lies inside one, so deleting a
    /// namespace removes the nodes of its classes.
    /// </summary>
    private void processDeletedNodes(SciElement[] deleted) {
        if(deleted.Length > 0) {
            Action<SciTreeNode> action = delegate(SciTreeNode stn) {
                if(Array.Find<SciElement>(
                            deleted,
                            delegate(SciElement s) {
                                return isSameOrParent(s,stn.SciElement);
                            }
                        ) != null) {
                    if(stn.Parent != null) {
                        if(savedSelection == stn) {
                            savedSelection = (SciTreeNode) stn.Parent;
                        }
                        stn.Parent.Nodes.Remove(stn);

                        if(stn.Parent != null
                           && stn.Parent.Nodes.Count == 0) {
                            TVUtil.makeExpandable((SciTreeNode) stn.Parent);
                        }
                    } else {
                        tv.Nodes.Remove(stn);
                        savedSelection = null;
                    }

                    stn.Remove();
                }
            };
            traverseTree(action,tv.Nodes);
        }
    }

    /// <summary>
    /// Copies the children first so that action can remove nodes during the loop. Wait nodes are
    /// not passed to action, and unexpanded nodes are not descended into.
    /// </summary>
    private void traverseTree(Action<SciTreeNode> action,TreeNodeCollection roots) {
        SciTreeNode[] stns = new SciTreeNode[roots.Count];
        roots.CopyTo(stns,0);
        foreach(SciTreeNode stn in stns) {
            if(!TVUtil.isWaitNode(stn)) {
                action(stn);
            }
            if(!TVUtil.isUnexpanded(stn)) {
                traverseTree(action,stn.Nodes);
            }
        }
    }

    /// <summary>
    /// Children are replaced with freshly fetched ones, each marked expandable and collapsed, so
    /// their own children load on the next expansion.
    /// </summary>
    public void fillUpSciTreeNode(SciTreeNode stn) {
        tv.BeginUpdate();
        stn.Nodes.Clear();
        stn.FetchChildNodes();
        foreach(SciTreeNode child in stn.Nodes) {
            TVUtil.makeExpandable(child);
            child.Collapse();
        }
        tv.EndUpdate();
    }

    private List<SciTreeNode> findRoots(SciTreeNode stn) {
        List<SciTreeNode> ret = new List<SciTreeNode>();
        findRoots(stn,ret);
        return ret;
    }

    /// <summary>
    /// Follows every parent up to nodes without a parent. An element reachable through several
    /// parents can yield several roots.
    /// </summary>
    private void findRoots(SciTreeNode stn,List<SciTreeNode> roots) {
        SciTreeNode[] parents = stn.GetParents();
        foreach(SciTreeNode p in parents) {
            if(p == null) {
                roots.Add(stn);
            } else {
                findRoots(p,roots);
            }
        }
    }

    /// <summary>
    /// Returns the nodes that already show the element. Otherwise it first makes sure every parent
    /// exists, recursively, reloads each parent's children and takes the element's node from each
    /// of them. The result is empty when the factory makes no node or none of the parents holds it.
    /// </summary>
    internal SciTreeNode[] insertNode(SciElement addeduw) {
        SciElement added = SciElementWrapper.wrap(addeduw);
        {
            List<SciTreeNode> intree = TVUtil.findTreeNodes(added,tv.Nodes);
            if(intree.Count > 0) {
                // been in the tree - nothing to do
                return intree.ToArray();
            } else {
                SciTreeNode stn = SciTreeNodeFactory.newSciTreeNode(facade.ViewType,added);
                if(stn == null) {
                    return new SciTreeNode[0];
                }
                List<SciTreeNode> ret = new List<SciTreeNode>();
                // well, not been - should build "by path"
                SciTreeNode[] parents = stn.GetParents();
                foreach(SciTreeNode p in parents) {
                    if(p != null) {
                        TVUtil.findTreeNodes(p.SciElement,tv.Nodes);
                        SciTreeNode[] container = insertNode(p.SciElement);

                        foreach(SciTreeNode c in container) {
                            fillUpSciTreeNode(c);
                            var inContainer = TVUtil.findTreeNodes(added,c.Nodes);
                            if(inContainer.Count > 0) {
                                ret.Add(inContainer[0]);
                            }
                        }
                    }
                }
                return ret.ToArray();
            }
        }
    }
}
}
