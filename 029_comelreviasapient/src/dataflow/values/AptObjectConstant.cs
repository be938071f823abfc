/*
 * Marks an object domain that also carries one concrete value, exposed as an untyped object
 * through Value.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.values {
    public interface AptObjectConstant : AptObjectDomain, AptValueDomain {
        object Value { get; }
    }
}
