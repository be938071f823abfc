namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    /// <summary>
    /// One call made by a method: the called method, the call's attr bits and position, and the
    /// monitors held at the call. Callees of a method form a list through next.
    /// </summary>
    public class CalleeDesc
    {
        /// <summary>
        /// The held monitors are copied, since the caller's stack changes as the visit goes on.
        /// </summary>
        public CalleeDesc(CalleeDesc next, MethodDesc method, int attr, AptPosition callExpr, VertexList monitors)
        {
            this.next = next;
            this.method = method;
            this.attr = attr;
            this.callExpr = callExpr;
            this.monitors = monitors.toArray();
        }

        /// <summary>
        /// A call of an overrider made in place of the call orig.
        /// </summary>
        public CalleeDesc(CalleeDesc next, MethodDesc method, CalleeDesc orig)
        {
            this.next = next;
            this.method = method;
            this.attr = orig.attr;
            this.callExpr = orig.callExpr;
            this.monitors = orig.monitors;
        }

        /// <summary>
        /// The entry into a method from outside: no call expression and no monitors held.
        /// </summary>
        public CalleeDesc(MethodDesc method)
        {
            this.method = method;
            this.monitors = new GraphVertex[0];
        }

        internal CalleeDesc next;
        internal MethodDesc method;
        internal int attr;
        internal AptPosition callExpr;
        internal GraphVertex[] monitors;
    }
}
