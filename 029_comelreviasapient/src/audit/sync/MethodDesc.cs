/*
 * Keeps per-method lock data and computes, from an entry point, which lock orders its calls can
 * produce. During visiting, monitors is the method's stack of held locks and callees collects call
 * records with the stack at each call. topLevelSyncBlocks and syncExprs list the outermost locks
 * and where they are taken. buildConcurrentClosure walks calls breadth first, giving each reached
 * method the locks held on entry. It adds an edge from the innermost held lock to each outermost
 * lock the method takes that is not already held.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.util;

    public class MethodDesc : AptAuditData
    {
        public bool Concurrent
        {
            get
            {
                return (attr & M_CONCURRENT) != 0;
            }

        }

        public bool Constructor
        {
            get
            {
                return method.Constructor;
            }

        }

        public MethodDesc(MethodDesc next, ClassDesc cls, AptMethod method)
        {
            this.cls = cls;
            this.method = method;
            monitors = new VertexList();
            topLevelSyncBlocks = new VertexList();
            syncExprs = new SafeArrayList();
        }

        public void addState(CallContext cc)
        {
            // States are prepended to the list that isProceeded and the monitor rules scan.
            cc.next = proceededStates;
            proceededStates = cc;
        }

        public void addCallee(LockAnalyzer la, MethodDesc method, int attr, AptPosition callExpr, VertexList monitors)
        {
            CalleeDesc callee = new CalleeDesc(callees, method, attr, callExpr, monitors);
            callees = callee;
            // Unless the call went through super, and when alien methods may be overridden or the
            // callee's class has sources, each non-abstract overrider gets an extra callee record
            // built from this one, because a virtual call may run any of them.
            if ((attr & 8) == 0
            && (LockAnalyzer.overrideAlienMethods || callee.method.method.DeclaringClass.hasSources()))
            { // make imaginative call on every override method
                AptMethod[] overriders = callee.method.method.getOverriders();
                for (int i = 0; i < overriders.Length; i++)
                {
                    if (!overriders[i].Abstract)
                    {
                        callees = new CalleeDesc(callees, la.getMethodDescriptor(overriders[i]), callee);
                    }
                } // for
            } // if can determine overridden methods
        }

        private bool isProceeded(CallContext cc)
        {
            for (CallContext c = proceededStates; c != null; c = c.next)
            {
                if (c.equalState(cc))
                    return true;
            }
            return false;
        }

        public void buildConcurrentClosure()
        {
            // The entry point itself runs with no locks held.
            attr |= M_CONCURRENT;
            int i, j;
            CalleeDesc rootCallee = new CalleeDesc(this);
            // The shared root context stands for this entry point during the walk; its invocation
            // is cleared at the end, so report trails stop there.
            CallContext.entryPoint.inv = rootCallee;
            CallContext front = CallContext.entryPoint;
            do
            {
                CallContext nextFront = null;
                for (CallContext current = front; current != null; current = current.breadthFirst)
                {
                    MethodDesc method = current.inv.method;
                    // Example: entering with held [A] a method whose outermost locks are [A,B]
                    // skips A, which is already held and so reentrant, and adds an edge from A to
                    // B, tagged with the current context for the call trail.
                    if (current.monitors.Length != 0)
                    {
                        if (method.topLevelSyncBlocks != null)
                        {
                            for (i = method.topLevelSyncBlocks.size(); --i >= 0;)
                            {
                                for (j = current.monitors.Length; --j >= 0;)
                                {
                                    if (method.topLevelSyncBlocks.getItem(i) == current.monitors[j])
                                        break;
                                }

                                if (j < 0)
                                {
                                    // no common synchronized(monitor) pairs, add edge
                                    current.monitors[current.monitors.Length - 1].addEdge((GraphVertex)method.topLevelSyncBlocks.getItem(i),
                                                                                          (AptPosition)method.syncExprs.getItem(i),
                                                                                          current);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached with no lock held, so the method can run concurrently.
                        method.attr |= M_CONCURRENT;
                    }
                    for (CalleeDesc callee = method.callees; callee != null; callee = callee.next)
                    {
                        CallContext newState = new CallContext(current, nextFront, callee);
                        // A state the callee has already seen is dropped, so recursion and
                        // repeated paths add nothing, and the walk ends once a level yields no new
                        // states.
                        if (!callee.method.isProceeded(newState))
                        {
                            callee.method.addState(newState);
                            // Kept states are chained through breadthFirst, which the constructor
                            // set to the previous nextFront.
                            nextFront = newState;
                        }
                    }
                }
                // Clear breadth first marks
                for (CallContext cc = front; cc != null; )
                {
                    // Links are cleared after each level because the static root context begins
                    // every closure and must not carry a stale link into the next one.
                    CallContext p = cc.breadthFirst;
                    cc.breadthFirst = null;
                    cc = p;
                }

                front = nextFront;
            } while (front != null);
            CallContext.entryPoint.inv = null;
        }

        /// <summary>
        /// Flag bits kept in attr.
        /// </summary>
        public const int M_CONCURRENT = 0x00040000;
        public const int M_ENTRY_POINT = 0x00080000;

        internal AptMethod method;
        internal CalleeDesc callees;
        internal CallContext proceededStates;

        internal GraphVertex syncObject;
        internal ClassDesc cls;
        internal int attr;
        internal VertexList monitors;
        internal VertexList topLevelSyncBlocks;
        internal SafeArrayList syncExprs;
        internal MethodDesc nextEntryPoint;
    }
}
