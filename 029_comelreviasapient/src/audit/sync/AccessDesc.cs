/*
 * Records one read or write of a field as a node in a singly linked list, newest first, with the
 * accessing method, source position, attribute bits and the monitors held at that point.
 */
namespace com.elrevia.sapient.audit.sync
{
    using com.elrevia.sapient.apt;

    public class AccessDesc
    {
        internal AccessDesc next;
        internal MethodDesc accessor;
        internal AptPosition position;
        internal int attr;
        internal GraphVertex[] monitors;

        public AccessDesc(MethodDesc accessor, VertexList monitors, int attr, AptPosition position, AccessDesc next)
        {
            this.next = next;
            this.attr = attr;
            this.position = position;
            this.accessor = accessor;
            this.monitors = monitors.toArray();
        }

        /// <summary>
        /// Attribute bits: A_SELF marks an instance field reached without a receiver or through a
        /// self expression, and A_LVALUE marks a write.
        /// </summary>
        internal const int A_SELF = 1;
        internal const int A_LVALUE = 2;
    }
}
