/*
 * Holds one template parameter constraint as an optional declaration reference and resolves it to
 * the referenced declaration on demand.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using System;

    public class AptTemplateParameterConstraintImpl : AptObjectImpl, com.elrevia.sapient.apt.AptTemplateParameterConstraint {
        private AptDeclarationReference reference;

        /// <summary>
        /// Yields null when no reference was given; otherwise whatever the reference currently
        /// resolves to.
        /// </summary>
        public com.elrevia.sapient.apt.AptDeclaration ReferencedDeclaration {
            get {
                if (reference != null) {
                    return reference.Declaration;
                }
                return null;
            }
        }

        public AptTemplateParameterConstraintImpl(int kind, System.Object ast, AptDeclarationReference decl) : base(kind, ast) { reference = decl; }
    }
}
