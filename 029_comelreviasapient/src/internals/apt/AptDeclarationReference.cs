/*
 * Declares the base reference to a declaration and its qualified name; the class, method, package
 * and variable references extend it.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptDeclarationReference
    {
        AptDeclaration Declaration { get; }
        string QualifiedName { get; }
    }
}
