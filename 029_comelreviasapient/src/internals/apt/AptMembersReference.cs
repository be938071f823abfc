/*
 * Declares a reference that resolves to several declarations at once, returned as an array.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptMembersReference {
        AptDeclaration[] Declarations { get; }
    }
}
