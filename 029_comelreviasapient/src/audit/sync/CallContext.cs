/*
 * Describes one state of the breadth-first call walk: the ordered set of monitors held, the call
 * that led here and the parent state. The monitors are the parent's, followed by any monitors held
 * at the call site that the parent lacks. The hash is the XOR of their hash codes, so equalState
 * can reject most mismatches before comparing arrays.
 */
namespace com.elrevia.sapient.audit.sync
{
    public class CallContext
    {
        internal bool equalState(CallContext cc)
        {
            // States match only with equal hashes, identical monitor arrays in the same order and,
            // when every loop is reported, the same invocation record; the array order matters
            // here even though the XOR hash ignores it.
            if (ctxHashCode != cc.ctxHashCode || LockAnalyzer.reportAllLoops && inv != cc.inv || monitors.Length != cc.monitors.Length)
                return false;
            int i = monitors.Length;
            while (--i >= 0)
            {
                if (monitors[i] != cc.monitors[i])
                    return false;
            }
            return true;
        }

        private CallContext()
        {
            monitors = new GraphVertex[0];
        }

        public override int GetHashCode()
        {
            return ctxHashCode;
        }

        internal CallContext(CallContext parent, CallContext sibling, CalleeDesc invocation)
        {
            int i;
            int j;
            // First pass only counts the new monitors; e.g. parent {A,B} and call {B,C} gives count
            // 3.
            int count = parent.monitors.Length;
            i = invocation.monitors.Length;
            while (--i >= 0)
            {
                for (j = parent.monitors.Length; --j >= 0;)
                {
                    if (invocation.monitors[i] == parent.monitors[j])
                        break;
                }

                if (j < 0)
                    ++count;
            }
            // No new monitors: the parent's array and hash are reused, so both states refer to one
            // array.
            if (count == parent.monitors.Length)
            {
                this.monitors = parent.monitors;
                ctxHashCode = parent.ctxHashCode;
            }
            else
            {
                if (parent.monitors.Length == 0)
                {
                    // With an empty parent, the call site's array itself becomes this state's
                    // monitor set.
                    this.monitors = invocation.monitors;
                }
                else
                {
                    this.monitors = new GraphVertex[count];
                    j = count = parent.monitors.Length;
                    while (--j >= 0)
                        this.monitors[j] = parent.monitors[j];
                    // Continuing the example, [A,B] is copied first and then C is appended, giving
                    // [A,B,C].
                    for (i = 0; i < invocation.monitors.Length; ++i)
                    {
                        for (j = parent.monitors.Length; --j >= 0;)
                        {
                            if (invocation.monitors[i] == parent.monitors[j])
                                break;
                        }

                        if (j < 0)
                            this.monitors[count++] = invocation.monitors[i];
                    }
                }
                for (i = this.monitors.Length; --i >= 0;)
                {
                    ctxHashCode ^= this.monitors[i].GetHashCode();
                }
            }
            up = parent;
            breadthFirst = sibling;
            inv = invocation;
        }
        /// <summary>
        /// Shared roots built with no monitors: entryPoint begins every closure walk, and
        /// synchronizedEnter tags edges from nested synchronized blocks; synchronizedEnter never
        /// gets an invocation, so report trails starting from it are empty.
        /// </summary>
        internal static CallContext entryPoint = new CallContext();
        internal static CallContext synchronizedEnter = new CallContext();

        internal CallContext next;
        internal CallContext breadthFirst;
        internal CallContext up;
        internal CalleeDesc inv;
        internal GraphVertex[] monitors;
        private int ctxHashCode;
    }
}
