/*
 * Declares a reference that pairs a property with a method and, like the event reference, does not
 * extend the declaration reference.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptPropertyReference 
    {
        AptMethod Method { get; }
        AptProperty Property 	{ get; }
    }
}
