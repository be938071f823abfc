/*
 * Declares a declaration reference that resolves to a variable, given through Variable.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptVariableReference : AptDeclarationReference {
        AptVariable Variable { get; }
    }
}
