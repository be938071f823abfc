/*
 * Declares a reference to a namespace's members, held as declaration references rather than
 * resolved declarations.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt {
    public interface AptNamespaceMembersReference {
        AptDeclarationReference[]  DeclarationReferences { get; }
    }
}
