/*
 * Holds per-class lock data. It has one graph vertex for the instance lock, which synchronized
 * instance methods and synchronized(this) share, and one for static synchronized methods. It also
 * keeps linked lists of method and field records, newest first.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    public class ClassDesc : AptAuditData
    {
        public ClassDesc(LockAnalyzer la, AptClass cls)
        {
            classMonitor = la.createVertex();
            metaclassMonitor = la.createVertex();
        }

        public MethodDesc addMethod(AptMethod mth)
        {
            methods = new MethodDesc(methods, this, mth);
            return methods;
        }

        public FieldDesc addField(AptVariable key)
        {
            fields = new FieldDesc(fields, key);
            return fields;
        }

        private MethodDesc methods;
        internal FieldDesc fields;
        internal GraphVertex classMonitor;
        internal GraphVertex metaclassMonitor;
    }
}
