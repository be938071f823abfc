namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.audit.impl;

    /// <summary>
    /// Flags wait and notify calls made without holding the monitor they act on, and waits inside
    /// nested monitors.
    /// </summary>
    public class IMU : AuditRuleImpl
    {
        public IMU()
            : base(EXPRESSION_GRP | DECLARATION_GRP | RESOURCE_LOCK_REQ)
        {
        }

        /*
         * Extract monitor kind: wait or notify
         */
        private static int getMonitorMethodKind(AptMethod m)
        {
            if (m == null)
                return MM_NONE;
            string name = m.Name;
            AptClass cls = m.DeclaringClass;
            if (cls == null)
                return MM_NONE;
            string clsName = cls.QualifiedName;
            // Language 1 means Java-style Object methods; anything else is checked against the
            // .NET Monitor class.
            if (m.Language == AptObject_Fields.JAVA_LANGUAGE)
            {
                if (clsName.Equals("java.lang.Object"))
                {
                    // wait, notify and notifyAll are treated as one kind regardless of their
                    // overloads.
                    return "wait".Equals(name) ? MM_WAIT : ("notify".Equals(name) || "notifyAll".Equals(name) ? MM_NOTIFY : MM_NONE);
                }
            }
            else
            {
                if (clsName.Equals("System.Threading.Monitor"))
                {
                    return "Wait".Equals(name) ? MM_WAIT : ("Pulse".Equals(name) || "PulseAll".Equals(name) ? MM_NOTIFY : MM_NONE);
                }
            }
            return MM_NONE;
        }

        /// <summary>
        /// Syntactic check: the monitor expression must equal the expression of some enclosing
        /// synchronized statement.
        /// </summary>
        public override void visitMethodCallExpression(AptMethodCallExpression call)
        { // find all Object.wait calls but not within synchronisation block
            AptMethod m = call.Method;
            if (getMonitorMethodKind(m) != MM_NONE)
            { // this is monitor object notification/wait method
                AptObject monitor = null;
                if (call.Language == AptObject_Fields.JAVA_LANGUAGE)
                {
                    // In Java the monitor is the call target; in .NET it is the single argument of
                    // Monitor.Wait or Pulse.
                    monitor = call.Target;
                }
                else
                {
                    AptExpression[] args = call.getArguments();
                    // Calls with more than one argument, such as timed waits, are not checked
                    // here.
                    if (args.Length == 1)
                    {
                        monitor = args[0];
                    }
                }
                if (monitor != null)
                {
                    if (monitor.Kind == AptObject_Fields.IMPLICIT_CAST_EXPRESSION) // workaround for extraction bug
                        monitor = ((AptCastExpression)monitor).Operand;
                    // Kind 143 is not checked here; synchronized methods and this-locking are
                    // covered by analyzeMethod.
                    if (monitor.Kind != AptObject_Fields.THIS_EXPRESSION)
                    {
                        // look for synchronization statement
                        AptObject inExpr = call;
                        while ((inExpr = inExpr.getParent()) != null)
                        {
                            if (inExpr is AptSynchronizedStatement)
                            {
                                AptSynchronizedStatement syncStmt = (AptSynchronizedStatement)inExpr;
                                if (syncStmt.Expression.Equals(monitor))
                                    return; // OK, wait is synchronized
                            }
                        } // while
                        // Reported when no enclosing synchronized statement locks the same
                        // expression.
                        message(call, "AuditIMU.3", new object[] { m.QualifiedName });
                    } // Usage of self
                } // OK, we know the reference
            } // if this is monitor method
        }

        /// <summary>
        /// Interprocedural check that uses the monitors held at each call and the contexts
        /// collected by buildConcurrentClosure.
        /// </summary>
        public override void analyzeMethod(AptMethod method)
        {
            MethodDesc desc = (MethodDesc)method.getAuditData(typeof(MethodDesc));

            if (desc == null)
                return;

            for (CalleeDesc callee = desc.callees; callee != null; callee = callee.next)
            {
                int monitorMethodKind = getMonitorMethodKind(callee.method.method); // this is monitor method invocation?
                if (monitorMethodKind != MM_NONE)
                {
                    // Counts only monitors held inside this method at the call.
                    int syncLevel = callee.monitors.Length;
                    if (syncLevel == 1)
                    {
                        // we are in the synchronized (monitor) block
                        // determine whether method is reentrant and calliny state (as participant of a syncrhonized(monitor) block monitor)
                        for (CallContext ctx = callee.method.proceededStates; ctx != null; ctx = ctx.next)
                        {
                            if (ctx.monitors.Length > 1)
                            { // method is proceeded in another synchronized(monitor) block state
                                syncLevel = 2;
                                break;
                            }
                            else if (ctx.monitors.Length == 1 && ctx.monitors[0] != callee.monitors[0])
                            { // method is proceeded in another monitor state
                                syncLevel = 2;
                                break;
                            }
                        }
                    }
                    if (syncLevel > 1)
                    {
                        // Nested monitors are reported only for wait; notify under several locks
                        // is allowed.
                        if (monitorMethodKind == MM_WAIT)
                        {
                            message(callee.callExpr, "AuditIMU.1", new object[] { method.QualifiedName });
                        }
                    } // if multiple synchronized reentrant method (wait usually is the sign or error)
                    else if (syncLevel == 0)
                    { // monitor kind method not in the synchronized block
                        message(callee.callExpr, "AuditIMU.2", new object[] { method.QualifiedName });
                    } // if not in the synchronized block
                } // if monitor kind method invoked
            } // for all callees
        }

        internal const int MM_NONE = 0;
        internal const int MM_WAIT = 1;
        internal const int MM_NOTIFY = 2;
    }
}
