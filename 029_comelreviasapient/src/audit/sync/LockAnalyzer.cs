/*
 * Builds the lock-order graph that the deadlock and monitor rules read. Visiting creates method,
 * class and field records on demand, tracks each method's stack of held monitors and records calls
 * and field accesses with that stack. A synchronized statement entered while another monitor is
 * held adds an edge. Methods that start threads or serve requests become entry points, and
 * analyzeModel walks calls from each of them so that locks taken in callees also add edges.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.util;

    public class LockAnalyzer : AptAnalyzer
    {
        /// <summary>
        /// Head of the vertex list, newest vertex first, linked by next.
        /// </summary>
        public GraphVertex Vertices
        {
            get
            {
                return verticesList;
            }
        }

        public override void visitMethod(AptMethod method)
        {
            if (method.DeclaringClass == null)
                return; // This is modified method from library
            MethodDesc desc = getMethodDescriptor(method);
            // A synchronized method holds the class's instance or static lock for its whole body,
            // so that lock starts the held stack and is recorded as a top-level block;
            // topLevelSyncBlocks and syncExprs get one entry each here, and the closure reads them
            // by the same index.
            if (method.Synchronized)
            {
                GraphVertex monitor = method.Static ? desc.cls.metaclassMonitor : desc.cls.classMonitor;
                desc.monitors.push(monitor);
                desc.topLevelSyncBlocks.push(monitor);
                desc.syncExprs.add(method.Position);
            } // if synchronized method
        }

        public override void visitMethodCallExpression(AptMethodCallExpression expr)
        {
            AptMethod calleeMethod = expr.Method;
            AptMethod callerMethod = expr.DeclaringMethod;
            if (calleeMethod == null || callerMethod == null)
                return;

            if (calleeMethod.DeclaringClass == null)
                return; // This is modified method from library

            MethodDesc calleeDesc = getMethodDescriptor(calleeMethod);
            // The caller's record is looked up but not created, so the call is dropped unless the
            // caller was visited first.
            MethodDesc callerDesc = (MethodDesc)callerMethod.getAuditData(typeof(MethodDesc));
            if (callerDesc != null && calleeDesc != null)
            {
                // Attribute bits: 1 for an instance method called with no receiver or through a
                // self expression, 2 when the caller holds a monitor here, and 8 for a call
                // through super, which stops addCallee from adding overriders. Example: an
                // unqualified instance call inside a synchronized block gives 1 + 2 = 3.
                int attr = 0;
                if (!calleeMethod.Static && (expr.Reference == null || expr.Reference is AptSelfExpression))
                    attr += 1;
                if (!callerDesc.monitors.empty())
                    attr += 2;
                if (expr.Reference != null && expr.Reference.Kind == AptObject_Fields.SUPER_EXPRESSION)
                    attr += 8;
                // The current held stack goes with the call, so the callee record carries the
                // monitors held at this call site.
                callerDesc.addCallee(this, calleeDesc, attr, expr.Position, callerDesc.monitors);
            }
        }

        public override void visitObjectCreationExpression(AptObjectCreationExpression expr)
        {
            AptMethod m = expr.Constructor;
            if (m == null)
                return;
            AptDeclaration decl = (AptDeclaration)m.getParent();
            AptMethod caller = expr.DeclaringMethod;
            /*  
             * Handle thread creation workaround.
             */
            if (decl != null && decl.Kind == AptObject_Fields.DELEGATE_DECLARATION)
            {
                // Creating a ThreadStart delegate makes the method passed as its first argument an
                // entry point, because it runs on its own thread, starting with no locks held.
                if (decl.QualifiedName.Equals("System.Threading.ThreadStart")) // C#
                {
                    AptExpression[] args = expr.getArguments();
                    if (args.Length > 0)
                    {
                        decl = args[0].ReferencedDeclaration; // get thread class
                        if (decl is AptMethod)
                        {
                            MethodDesc calleeDesc = getMethodDescriptor((AptMethod)decl);
                            newEntryPoint(calleeDesc);
                        }
                    }

                }
            }
            else if (caller != null)
            {
                MethodDesc calleeDesc = getMethodDescriptor(m);
                MethodDesc callerDesc = (MethodDesc)caller.getAuditData(typeof(MethodDesc));
                if (callerDesc != null && calleeDesc != null)
                {
                    // Other constructor calls are recorded with attribute 9, the self bit plus the
                    // super bit, so no overriders are added.
                    callerDesc.addCallee(this, calleeDesc, 9, expr.Position, callerDesc.monitors);
                }
            } // if declaring method exists
        }

        public override void visitVariableAccessExpression(AptVariableAccessExpression expr)
        {
            AptVariable fld = expr.ReferencedVariable;
            AptMethod caller = expr.DeclaringMethod;
            // Only object fields that are not constants are tracked.
            if (caller == null || fld == null || !fld.ObjectField || fld.Const)
                return;

            FieldDesc fldDesc = getFieldDescriptor(fld);
            MethodDesc accDesc = (MethodDesc)caller.getAuditData(typeof(MethodDesc));
            if (fldDesc != null && accDesc != null)
            {
                int attr = 0;
                if (!fld.Static && (expr.Reference == null || expr.Reference is AptSelfExpression))
                {
                    attr += AccessDesc.A_SELF;
                    // Accesses to the object's own instance fields inside a constructor are
                    // skipped entirely.
                    if (caller.Constructor)
                        return; // do not process object constructors
                }
                if (expr.LValue)
                    attr += AccessDesc.A_LVALUE;
                fldDesc.addAccessor(accDesc, accDesc.monitors, attr, expr.Position);
            }
        }

        /// <summary>
        /// Scope context pushed onto the inspector when a synchronized statement is entered; pop
        /// removes the top of the method's held stack, balancing the push made at the end of
        /// visitSynchronizedStatement.
        /// </summary>
        private class MonitorScopeContext : AptVisitorContext
        {
            private MethodDesc desc;
            private LockAnalyzer enclosingInstance;

            public MonitorScopeContext(MethodDesc desc, LockAnalyzer enclosingInstance)
            {
                this.desc = desc;
                this.enclosingInstance = enclosingInstance;
            }

            public void pop()
            {
                desc.monitors.pop();
            }
        }

        public override void visitSynchronizedStatement(AptSynchronizedStatement stmt)
        {
            GraphVertex monitor = null;
            AptExpression monitorExpr = stmt.Expression;
            AptMethod method = stmt.DeclaringMethod;
            if (method == null)
                return; // workaround for inner classes bug
            MethodDesc desc = (MethodDesc)method.getAuditData(typeof(MethodDesc)); /* it is non-null always */
            if (monitorExpr.Kind == AptObject_Fields.THIS_EXPRESSION)
            {
                // synchronized(this) maps to the same vertex as a synchronized method of the
                // class, so both count as one lock.
                monitor = method.Static ? desc.cls.metaclassMonitor : desc.cls.classMonitor;
            }
            else
            {
                AptDeclaration decl = monitorExpr.ReferencedDeclaration;
                if (decl is AptVariable)
                {
                    // A lock taken from a variable or from a method's result gets one vertex per
                    // declaration, made on first use, so every block locking through the same
                    // declaration shares it.
                    FieldDesc f = getFieldDescriptor((AptVariable)decl);
                    monitor = f.syncObject;
                    if (monitor == null)
                        f.syncObject = monitor = createVertex();
                }
                else if (decl is AptMethod)
                {
                    MethodDesc calleeDesc = getMethodDescriptor((AptMethod)decl);
                    monitor = calleeDesc.syncObject;
                    if (monitor == null)
                        calleeDesc.syncObject = monitor = createVertex();
                }
            }
            if (monitor == null)
                monitor = createVertex(); // can't determine monitor object

            if (!desc.monitors.empty())
            {
                // Adding info to monitors graph. Should be added only on second or above synchronized block
                desc.monitors.top().addEdge(monitor, stmt.Position, CallContext.synchronizedEnter);
            }
            else
            {
                // Outermost block: recorded as a top-level lock with its expression, keeping the
                // two lists at matching indexes.
                desc.syncExprs.add(monitorExpr);
                desc.topLevelSyncBlocks.push(monitor);
            }
            desc.monitors.push(monitor);
            inspector.pushContext(new MonitorScopeContext(desc, this));
        }

        public override void analyzeModel(AptModel model)
        {
            // Closures run newest entry point first. States stay stored in the method records
            // between closures, so a later closure skips states that an earlier one already
            // reached.
            for (MethodDesc desc = entryPointList; desc != null; desc = desc.nextEntryPoint)
            {
                desc.buildConcurrentClosure();
            }
        }

        public FieldDesc getFieldDescriptor(AptVariable field)
        {
            FieldDesc desc = (FieldDesc)field.getAuditData(typeof(FieldDesc));
            if (desc == null)
            {
                // Made once per field and cached in its audit data; the class record is made on
                // demand too.
                desc = getClassDescriptor(field.DeclaringClass).addField(field);
                field.setAuditData(desc);
            }
            return desc;
        }

        public MethodDesc getMethodDescriptor(AptMethod method)
        {
            MethodDesc desc = (MethodDesc)method.getAuditData(typeof(MethodDesc));
            if (desc == null)
            {
                desc = getClassDescriptor(method.DeclaringClass).addMethod(method);
                // The entry-point test runs only here, once per method, when its record is first
                // created.
                addEntryPoint(desc);
                method.setAuditData(desc);
            }
            return desc;
        }

        public ClassDesc getClassDescriptor(AptClass cls)
        {
            ClassDesc desc = (ClassDesc)cls.getAuditData(typeof(ClassDesc));
            if (desc == null)
            {
                desc = new ClassDesc(this, cls);
                cls.setAuditData(desc);
            }
            return desc;
        }

        public GraphVertex createVertex()
        {
            GraphVertex vtx = new GraphVertex();
            // New vertices are prepended to the list.
            vtx.next = verticesList;
            verticesList = vtx;
            return vtx;
        }

        private void newEntryPoint(MethodDesc desc)
        {
            // The entry-point flag keeps a method from being listed twice.
            if ((desc.attr & MethodDesc.M_ENTRY_POINT) == 0)
            {
                desc.attr |= MethodDesc.M_ENTRY_POINT;
                desc.nextEntryPoint = entryPointList;
                entryPointList = desc;
            }
        }

        private void addEntryPoint(MethodDesc desc)
        {
            AptMethod method = desc.method;
            AptClass cls = method.DeclaringClass;
            // With all-public-reentrant, every public method is an entry point; otherwise only
            // Java methods are checked against the table, so a non-Java method becomes one only
            // through this flag or a ThreadStart creation.
            if (allPublicReentrant && method.Public)
            {
                newEntryPoint(desc);
            }
            else if (method.Language == AptObject_Fields.JAVA_LANGUAGE)
            {
                int i = entryPointsDefinitions.size();
                while (--i >= 0)
                {
                    EntryPoint def = (EntryPoint)entryPointsDefinitions.getItem(i);
                    AptClass baseClass = method.Model.findClass(def.baseClassName);
                    // A match needs the base class present in the model, the same name and
                    // signature, and the method's class derived from that base.
                    if (baseClass != null
                    && def.overriddenMethodName.Equals(method.Name) && def.overriddenMethodSignature.Equals(method.Signature)
                    && cls.isDerivedFrom(baseClass))
                    {
                        newEntryPoint(desc);
                        break;
                    }
                } // while
            }
        }
        /// <summary>
        /// One table row: a base type plus the name and signature of a method that is treated as an
        /// entry point when a derived class overrides it.
        /// </summary>
        internal class EntryPoint
        {
            internal EntryPoint(string baseClassName, string overriddenMethodName, string overriddenMethodSignature)
            {
                this.baseClassName = baseClassName;
                this.overriddenMethodName = overriddenMethodName;
                this.overriddenMethodSignature = overriddenMethodSignature;
            }

            internal string baseClassName;
            internal string overriddenMethodName;
            internal string overriddenMethodSignature;
        }

        public LockAnalyzer(ICodeInspector inspector)
        {
            this.inspector = inspector;
        }

        private GraphVertex verticesList;
        /// <summary>
        /// Linked through MethodDesc.nextEntryPoint, newest first.
        /// </summary>
        public MethodDesc entryPointList;
        private ICodeInspector inspector;
        /// <summary>
        /// Static switches set from the deadlock rule's parameters and shared by every analyzer
        /// instance.
        /// </summary>
        public static bool reportAllLoops;
        public static bool allPublicReentrant;
        public static bool overrideAlienMethods;
        private static SafeArrayList entryPointsDefinitions = new SafeArrayList();
        static LockAnalyzer()
        {
            // Signatures use JVM descriptor form, so ()V is a method with no parameters that
            // returns void.
            entryPointsDefinitions.add(new EntryPoint("java.lang.Runnable",
                                                      "run",
                                                      "()V"));
            entryPointsDefinitions.add(new EntryPoint("java.lang.Thread",
                                                      "run",
                                                      "()V"));
            entryPointsDefinitions.add(new EntryPoint("javax.servlet.Servlet",
                                                      "service",
                                                      "(Ljavax/servlet/ServletRequest;Ljavax/servlet/ServletResponse;)V"));
        }
    }
}
