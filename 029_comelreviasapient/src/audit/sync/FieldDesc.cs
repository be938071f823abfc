/*
 * Tracks one field: a linked list of its accesses, newest first, and a lock vertex created the
 * first time the field appears as a synchronized statement's expression.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    public class FieldDesc : AptAuditData
    {
        internal FieldDesc next;
        internal AptVariable field;
        internal AccessDesc accesses;
        internal GraphVertex syncObject;

        public void addAccessor(MethodDesc methodDesc, VertexList monitors, int accAttr,AptPosition position)
        {
            accesses = new AccessDesc(methodDesc, monitors, accAttr, position, accesses);
        }

        public FieldDesc(FieldDesc next, AptVariable field)
        {
            this.next = next;
            this.field = field;
            this.syncObject = null;
        }
    }
}
