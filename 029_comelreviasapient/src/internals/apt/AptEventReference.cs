/*
 * Declares a reference that pairs an event with a method; it does not extend the declaration
 * reference.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptEventReference {
        AptMethod Method { get; }
        AptEvent  Event { get; }
    }
}
