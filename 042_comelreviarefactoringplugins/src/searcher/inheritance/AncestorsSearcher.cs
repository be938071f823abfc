/*
 * Builds a tree of a class's ancestors eagerly. getAncestorsTree creates a root NodeImpl, whose
 * constructor recursively creates one child node for each inherited class. A constructor flag
 * chooses whether every inheritance link is followed or only the extends list. While a node's
 * ancestors are built, its class sits on a stack shared by the whole searcher and is removed
 * afterwards, so the stack mirrors the path from the root to the node being built.
 */
using com.elrevia.refactoring.service.inheritance;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Instantiations;

namespace com.elrevia.refactoring.plugins.searcher.inheritance {
    public class AncestorsSearcher {
        private bool includeImplements;
        /// <summary>
        /// Shared by every node of one searcher; push and removeLast bracket each node's
        /// construction.
        /// </summary>
        private CircularInheritanceControlStack myCyclicControlStack = new CircularInheritanceControlStack();

        public AncestorsSearcher(bool includeImplements) {
            this.includeImplements = includeImplements;
        }

        public virtual InheritanceNode getAncestorsTree(SciClass descendant) {
            return new NodeImpl(this, descendant);
        }

        private class NodeImpl : InheritanceNode {
            private AncestorsSearcher enclosingInstance;

            public virtual SciClass SciClass {
                get {
                    return cls;
                }
            }

            public virtual System.Collections.ICollection ChildNodes {
                get {
                    return children;
                }
            }

            public AncestorsSearcher Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            private System.Collections.ArrayList children = new System.Collections.ArrayList();

            internal NodeImpl(AncestorsSearcher enclosingInstance, SciClass cls) {
                this.enclosingInstance = enclosingInstance;

                // cls must be set before processAncestors, which reads it.
                this.cls = cls;

                enclosingInstance.myCyclicControlStack.push(cls);

                this.processAncestors();

                enclosingInstance.myCyclicControlStack.removeLast();
            }

            private SciClass cls;

            private void processAncestors() {
                System.Collections.IEnumerable inhs = null;

                if (enclosingInstance.includeImplements) {
                    inhs = cls.Inheritances;
                }
                else {
                    SciInheritanceList list = cls.ExtendsList;
                    if (list != null) {
                        inhs = list.Inheritences;
                    }
                }

                if (inhs != null) {
                    foreach (SciInheritance inh in inhs) {
                        SciElement element = inh.ReferencedElement;

                        // Only class targets become children, and each is replaced by the result
                        // of InstantiationUtil.GetRealTemplate before its own subtree is built.
                        if (element is SciClass) {
                            SciClass realTemplate = (SciClass) InstantiationUtil.GetRealTemplate(element);
                            children.Add(new NodeImpl(enclosingInstance, realTemplate));
                        }
                    }
                }
            }
        }
    }
}
